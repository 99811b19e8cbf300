/*
 * Six settings kinds; Default is zero, so an unset field reads Default.
 */
namespace ObraNex.MAT.ViewModels
{
    public enum SettingsType
    {
        Default,
        Combo,
        Slim,
        BoolValue,
        TextValue,
        CheckBox
    }
}
