using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ExitTests
{
	[Fact]
	public void UnloadFreesTheHeadTellsTheNativeAppAndAHeadLoadsAgain()
	{
		StandInPlayer.Reset();
		Program.BuildScenes();
		Program.Settle();
		StandInPlayer.SendMessage("SceneManager", "loadhead", null);
		Program.Settle();
		SceneManagerScript sm = GameObject.Find("SceneManager").GetComponent<SceneManagerScript>();
		GameObject first = sm.ScriptObj;

		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			StandInPlayer.SendMessage("SceneManager", "unload", "true");
			Program.Settle();
		}
		finally { Console.SetOut(console); }
		Assert.True(first == null);
		Assert.False(sm.HeadLoaded);
		Assert.Equal("Script", sm.ScriptStObj.name);
		Assert.Contains("SDK.ActivateHideUnity()", output.ToString());

		StandInPlayer.SendMessage("SceneManager", "loadhead", null);
		Program.Settle();
		Assert.True(sm.ScriptObj != null && sm.ScriptObj != first);
		Assert.NotNull(sm.ScriptObj.GetComponent<ScriptJs>());
		Assert.Equal("ScriptB", sm.ScriptStObj.name);
		Assert.Empty(StandInPlayer.Exceptions);
	}
}
