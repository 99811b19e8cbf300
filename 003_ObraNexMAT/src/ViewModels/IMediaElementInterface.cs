/*
 * Plays media from a path with an onStopped callback, and can hide.
 */
using System;

namespace ObraNex.MAT.ViewModels
{
    internal interface IMediaElementInterface
    {
        void Play(string path, Action onStopped);

        void Hide();
    }
}
