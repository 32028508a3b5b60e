/*
 * Builds the title scene: a title manager with the shared tables, two buttons each made as an
 * object holding its label, then GameScene's fade and popup.
 */
using UnityEngine;

static class TitleScene
{
	public static void Build()
	{
		var title = Scene.Add<HeroTitleManager>();
		title.tableLoader_ = GameScene.Tables(title);
		var ui = Scene.Add<HeroTitleUIMainManager>();
		// The button object is made first as the label's parent, and the button field is then read
		// back from the label's parent.
		ui.newGameText_ = Scene.Child<UILabel>(ui, "newGameText_", Scene.Object("HeroTitleUIMainManager.newGameButton_", ui).transform);
		ui.newGameText_.text = "New Game";
		ui.newGameButton_ = ui.newGameText_.transform.parent.gameObject;
		ui.continueGameText_ = Scene.Child<UILabel>(ui, "continueGameText_", Scene.Object("HeroTitleUIMainManager.continueButton_", ui).transform);
		ui.continueGameText_.text = "Continue";
		ui.continueButton_ = ui.continueGameText_.transform.parent.gameObject;
		GameScene.Common();
	}
}
