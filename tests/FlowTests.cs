/*
 * Steps through the dialogs by sending lines and reads each outcome off the scene. AssertAsking
 * needs the ask panel and common.Asking on together and takes the index of the first active text
 * as the dialog id. Head writes both page photos before starting a head from me.png, and
 * StartTests.Output returns the text that the sent lines produce, which is where the SDK calls
 * show.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The step flow and its dialogs through Player's own scene and the lines a user sends.
public class FlowTests
{
	static AskUIScript Ask(Transform g) => g.GetComponent<AskUIScript>();

	// The dialog is up with the text of that id alone.
	static void AssertAsking(Transform g, int id)
	{
		AskUIScript ask = Ask(g);
		Assert.True(ask.AskPanel.gameObject.activeSelf && common.Asking);
		// FindIndex gives -1 when no text is active, so a shown panel with no text still fails.
		Assert.Equal(id, Array.FindIndex(ask.AskText, t => t.gameObject.activeSelf));
	}

	static Transform Head()
	{
		Transform g = StartTests.Open();
		// CreateHead turns me.png into face_<page>_me.png, so both pages need a photo first.
		StartTests.Photo("face_0_me.png", 60, 80, 0);
		StartTests.Photo("face_1_me.png", 60, 80, 3);
		StartTests.Send("Script CreateHead me.png");
		return g;
	}

	[Fact]
	public void NextAndBackAnsweredMoveThroughTheSteps()
	{
		Transform g = Head();
		StartTests.Send("GlobalControl NextStep");
		AssertAsking(g, 1);
		Assert.False(Ask(g).PanelHaveCancel.gameObject.activeSelf);
		// Dialog 1 has no cancel; no just closes it and x stays 3.
		StartTests.Send("GlobalControl AnswerAction false");
		Assert.False(Ask(g).AskPanel.gameObject.activeSelf || common.Asking);
		Assert.Equal(3, g.position.x);

		StartTests.Send("GlobalControl NextStep");
		// Yes goes on: x 7, process 2, and only the fourth of the six panels shown.
		StartTests.Send("GlobalControl AnswerAction true");
		Assert.Equal(7, g.position.x);
		Assert.Equal(2, g.GetComponent<FlowSetScript>().CurrentProce);
		Assert.Equal(new[] { false, false, false, true, false, false }, Array.ConvertAll(g.GetComponent<UISwitchScript>().UIPanels, p => p.gameObject.activeSelf));

		StartTests.Send("GlobalControl NextStep");
		AssertAsking(g, 4);
		Assert.True(Ask(g).PanelHaveCancel.gameObject.activeSelf);
		// Dialog 4 can be cancelled; BacktoModel1 then moves to x 12.
		StartTests.Send("GlobalControl AnswerCancel");
		StartTests.Send("GlobalControl BacktoModel1");
		Assert.Equal(12, g.position.x);
		StartTests.Send("GlobalControl NextStep");
		Assert.Equal(20, common.CurrentStep);
	}

	[Fact]
	public void BackAtTheFirstStepAnsweredYesExitsAndAHeadLoadsAgain()
	{
		Transform g = Head();
		SceneManagerScript sm = GameObject.Find("SceneManager").GetComponent<SceneManagerScript>();
		GameObject first = sm.ScriptObj;
		// Dialog 2's yes destroys the script object, clears HeadLoaded and emits the call that
		// hides Unity.
		StartTests.Send("GlobalControl PreStep");
		AssertAsking(g, 2);
		string output = StartTests.Output("GlobalControl AnswerAction true");
		Assert.True(first == null);
		Assert.False(sm.HeadLoaded);
		Assert.Contains("SDK.ActivateHideUnity()", output);

		StartTests.Send("SceneManager loadhead");
		Assert.True(sm.ScriptObj != null && sm.ScriptObj != first);
		Assert.Equal("ScriptB", sm.ScriptStObj.name);
	}

	[Fact]
	public void AMissingPhotoAlertsAndOkAsksForThePhotoAgain()
	{
		Transform g = StartTests.Open();
		// With no photo for nobody.png, alert 19 comes up, and its OK asks the SDK for the first
		// page's photo.
		StartTests.Send("Script CreateHead nobody.png");
		AssertAsking(g, 19);
		Assert.True(Ask(g).PanelOK.gameObject.activeSelf);
		Assert.Contains("SDK.ActivateGetPhoto(face_0_nobody.png)", StartTests.Output("GlobalControl AnswerAlert"));
		Assert.False(Ask(g).AskPanel.gameObject.activeSelf);
	}

	[Fact]
	public void HelpShowsThePicturesOfTheStepAndATipItsPicture()
	{
		Transform g = Head();
		ShowHelpScript help = GameObject.Find("Help").GetComponent<ShowHelpScript>();
		// ShowHelp shows help0 and hides the step panel; the first HideHelp moves to help1, and
		// the second closes help.
		StartTests.Send("Script SetLanguage en_us");
		StartTests.Send("Help ShowHelp");
		Assert.Equal("help0en_us", help.HelpImage.GetComponent<UnityEngine.UI.RawImage>().texture.name);
		Assert.False(g.gameObject.activeSelf);
		StartTests.Send("Help HideHelp");
		Assert.Equal("help1en_us", help.HelpImage.GetComponent<UnityEngine.UI.RawImage>().texture.name);
		StartTests.Send("Help HideHelp");
		Assert.True(g.gameObject.activeSelf && !help.HelpImageButton.gameObject.activeSelf);

		StartTests.Send("TipImage ShowTipIn1 true");
		StartTests.Send("TipImage ShowTipCu");
		Assert.Equal("tip1", GameObject.Find("TipImage").GetComponent<UnityEngine.UI.RawImage>().texture.name);
	}

	// Typed arguments; the store's answers are refused from input.
	[Fact]
	public void LinesTypeTheirArgumentsAndCannotAnswerThePay()
	{
		Transform g = Head();
		StartTests.Send("Script ShowNewFeature 1");
		Assert.True(g.GetComponent<NewFeatureTipScript>().NFPanel.gameObject.activeSelf);
		Assert.Contains("SDK.ActivateShowedFeature(2)", StartTests.Output("GlobalControl SetNotAgain true", "GlobalControl HidePanel"));

		// Output sends both lines in turn, and neither of them sets IsPayed.
		StartTests.Output("Script AnswerPay true", "Script SetPayed true");
		Assert.False(ButtonPayState.IsPayed);
	}
}
