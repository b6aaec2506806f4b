/*
 * Tests that the edited hair's substance sliders set its procedural material's floats: HairNumber
 * takes the value sent, and HairLengthCutlow follows from the values sent.
 */
using UnityEngine;
using Xunit;

public class ProMatTests
{
	[Fact]
	public void ASubstanceSliderSetsItsParameterAndTheCutFollows()
	{
		Transform hair = ToolsTests.Edit();
		ProceduralMaterial pm = hair.GetComponent<ClickAndSelectScript>().ProMats[0];
		ProMatScript pro = GameObject.Find("GlobalControl").GetComponent<ProMatScript>();
		Assert.Equal(4, pro.Sliders.Length);
		Assert.Equal(100, pro.Sliders[1].value);
		// Slider index 1 reads 100 before these lines; the line naming #1 sends 150.
		ToolsTests.Send("ParaSlider(Clone)#1 set_value 150", "ParaSlider(Clone) set_value 0.5");
		Assert.Empty(StandInPlayer.Exceptions);
		Assert.Equal(150, pm.GetProceduralFloat("HairNumber"));
		Assert.Equal(0.2f, pm.GetProceduralFloat("HairLengthCutlow"), 5);
	}
}
