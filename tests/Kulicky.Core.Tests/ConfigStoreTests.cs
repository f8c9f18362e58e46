/*
 * Checks that the config store writes defaults on first launch, that later stores read the saved
 * values back, and that an unparsable file falls back to defaults without being overwritten.
 */
using Kulicky.Core.Configuration;

namespace Kulicky.Core.Tests;

public class ConfigStoreTests : TempDirectoryTest
{
    [Fact]
    public void FirstLaunch_WritesDefaults_ThatLaterStartsReadBack()
    {
        var path = Path.Combine(Dir, "config.json");
        var store = new ConfigStore(path);
        var config = store.Load();
        Assert.True(store.FirstRun);
        // The first Load writes a config file when none exists.
        Assert.True(File.Exists(path));

        config.Language = "de";
        store.Save(config);
        // A fresh store over the same path stands for a later start. It reads the saved language
        // and does not report a first run.
        var next = new ConfigStore(path);
        Assert.Equal("de", next.Load().Language);
        Assert.False(next.FirstRun);
    }

    [Fact]
    public void BrokenFile_GivesDefaults_AndIsLeftAsItWas()
    {
        var path = Path.Combine(Dir, "config.json");
        File.WriteAllText(path, "{ broken");

        var config = new ConfigStore(path).Load();

        Assert.Equal(new AppConfig().ColorCount, config.ColorCount);
        // The broken text is still in the file, so falling back to defaults did not overwrite it.
        Assert.Equal("{ broken", File.ReadAllText(path));
    }
}
