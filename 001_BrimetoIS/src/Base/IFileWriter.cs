/*
 * A disposable writer whose folder and file are set by SetPathAndFileName and which can be
 * stopped.
 */
using System;


namespace Brimeto.IS.Base
{
  public interface IFileWriter : IDisposable
  {
    string DestinationFolder { get; }

    string CurrentFileName { get; }

    string CurrentFilePathAndName { get; }

    bool CurrentFileAccessible { get; }

    void SetPathAndFileName(string path, string fileName);

    void Stop();
  }
}
