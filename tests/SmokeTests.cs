using UnityEngine;
using Xunit;

public class SmokeTests : SceneTest
{
	[Fact]
	public void J13_Dialogs()
	{
		MoreMoneyPanel panel = Add<MoreMoneyPanel>("more");
		panel.dialog = Obj("dialog", panel.gameObject);
		Load();
		Assert.False(panel.dialog.activeSelf);
		panel.ShowDialog();
		Assert.True(panel.dialog.activeSelf);
		Host.Run(3.1f);
		Assert.False(panel.dialog.activeSelf);
	}
}
