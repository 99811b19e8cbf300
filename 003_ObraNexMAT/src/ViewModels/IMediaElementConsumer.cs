/*
 * Implementers receive an IMediaElementInterface through a settable property for media playback.
 */
namespace ObraNex.MAT.ViewModels
{
    internal interface IMediaElementConsumer
    {
        IMediaElementInterface MediaElementInterface { get; set; }
    }
}
