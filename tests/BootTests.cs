using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BootTests
{
	/// <summary>The host starts Main, which runs its boot and Ci phases and signs in to the services.</summary>
	[Fact]
	public void HostStartsMainAndRunsBoot()
	{
		string data = PlayerRun.NewDataDir();
		PlayerRun run = PlayerRun.Start("frames 90\ndump\n", data);
		Assert.Equal(0, run.ExitCode);
		Assert.False(run.Err.Contains("Exception"), run.Err);
		Assert.Contains("PlayGameServices.authenticate", run.Out);
		Assert.Contains("GoogleIAB.init", run.Out);
		Assert.Contains("Main", run.Out);
		Assert.True(File.Exists(Path.Combine(data, "SystemData.bin")));
	}
}
