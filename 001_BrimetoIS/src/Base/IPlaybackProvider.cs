/*
 * Holds a playback switch, a PlaybackFrom to PlaybackTo window and a source name, exposes its
 * container, and takes MPlaybackSourceUpdate messages.
 */
using System;
using Brimeto.IS.Base.Messages;



namespace Brimeto.IS.Base
{
  /// <summary>
  /// Implemented by opertaor 
  /// </summary>
  public interface IPlaybackProvider
  {
    bool IsPlayback { get; set; }

    DateTime PlaybackFrom { get; set; }

    DateTime PlaybackTo { get; set; }

    string PlaybackSource { get; set; }

    IContainerController MyContainer { get; }

    void OnBeforePlaybackSourceUpdate(MPlaybackSourceUpdate upd);
  }

}
