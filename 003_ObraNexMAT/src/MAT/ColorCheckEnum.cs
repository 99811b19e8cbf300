/*
 * Three color-check states with an int conversion: empty 0, Training 1, White 2.
 */
namespace MAT
{
    public enum ColorCheckEnum
    {
        empty,
        Training,
        White
    }

    public static class ColorCheckEnumExtensions
    {
        public static int toInt(this ColorCheckEnum value) => (int)value;
    }
}
