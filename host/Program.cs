/*
 * Registers the three scene builders by name and loads the scene named by the first argument, or
 * the title scene if there is none. It then runs on console input.
 */
using System;
using UnityEngine;

Player.Reset();
Player.RegisterScene("SceneHeroTitle", TitleScene.Build);
Player.RegisterScene("SceneHeroGame", GameScene.Build);
Player.RegisterScene("SceneNguiExamples", NguiExamplesScene.Build);
Player.LoadScene(args.Length > 0 ? args[0] : "SceneHeroTitle");
Player.Run(Console.In);
