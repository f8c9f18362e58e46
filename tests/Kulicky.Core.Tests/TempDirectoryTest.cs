namespace Kulicky.Core.Tests;

/// <summary>
/// Each test gets a fresh folder of its own, removed afterwards.
/// </summary>
public abstract class TempDirectoryTest : IDisposable
{
    protected string Dir { get; } = Directory.CreateTempSubdirectory("kulicky-").FullName;

    public void Dispose() => Directory.Delete(Dir, recursive: true);
}
