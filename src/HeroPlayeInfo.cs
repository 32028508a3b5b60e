/*
 * Plain holder for one player's hit points, level, total experience, companion limits and image
 * names.
 */
using UnityEngine;

//プレイヤー一のデータ
public class HeroPlayeInfo {
	public int hp_;
	public int level_;
	public int totalExp_;
	//何体まで仲間にできるか
	public int maxEnemyCnt_;
	//1回の冒険で最大何回まで仲間にできるか
	public int maxAdventureCnt_;

	//画像ファイル名
	public string headImageName_;
	public string bodyImageName_;
}
