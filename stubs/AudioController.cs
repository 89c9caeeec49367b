// Stand-in for the Audio Toolkit's AudioController: there is no audio device, so it prints the
// name of each sound it is asked to play.
using System;

public static class AudioController
{
    public static void Play(string audioID)
    {
        Console.WriteLine("Audio: play " + audioID);
    }

    public static void PlayMusic(string audioID)
    {
        Console.WriteLine("Audio: music " + audioID);
    }
}
