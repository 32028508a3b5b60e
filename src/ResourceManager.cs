using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hands out effect objects made from the scene's prefabs. A finished effect hides itself and is
/// handed out again; past MAX_EFFECT_CNT live copies of one kind the answer is null.
/// </summary>
public class ResourceManager : MonoBehaviour {
	
	public const int MAX_EFFECT_CNT = 10;
	
	public GameObject battleTextEffectPrefab_;
	public GameObject gainGoldEffectPrefab_;
	public GameObject gainHeartEffectPrefab_;
	public GameObject expGainEffectPrefab_;
	public GameObject feverGainEffectPrefab_;
	
	private List<BattleTextEffectControl> battleTextEffects_ = new List<BattleTextEffectControl>();
	private List<BattleTextEffectControl> gainGoldEffects_ = new List<BattleTextEffectControl>();
	private List<BattleTextEffectControl> gainHeartEffects_ = new List<BattleTextEffectControl>();
	private List<EffectExpGainBallControl> expGainEffects_ = new List<EffectExpGainBallControl>();
	private List<EffectExpGainBallControl> feverGainEffects_ = new List<EffectExpGainBallControl>();
	
	public BattleTextEffectControl CreateBattleTextEffect(){
		return CreateEffect(battleTextEffects_, battleTextEffectPrefab_);
	}
	
	public BattleTextEffectControl CreateGainGoldEffect(){
		return CreateEffect(gainGoldEffects_, gainGoldEffectPrefab_);
	}
	
	public BattleTextEffectControl CreateGainHeartEffect(){
		return CreateEffect(gainHeartEffects_, gainHeartEffectPrefab_);
	}
	
	public EffectExpGainBallControl CreateExpGainEffect(){
		return CreateEffect(expGainEffects_, expGainEffectPrefab_);
	}
	
	public EffectExpGainBallControl CreateFeverGainEffect(){
		return CreateEffect(feverGainEffects_, feverGainEffectPrefab_);
	}
	
	T CreateEffect<T>(List<T> effects, GameObject prefab) where T : Component {
		for(int i = 0; i < effects.Count; i++){
			if(!effects[i].gameObject.activeSelf){
				effects[i].gameObject.SetActive(true);
				return effects[i];
			}
		}
		
		if(effects.Count >= MAX_EFFECT_CNT){
			return null;
		}
		
		// Copies keep the prefab's name and live under this object.
		GameObject effectObj = Instantiate(prefab) as GameObject;
		effectObj.name = prefab.name;
		effectObj.transform.parent = transform;
		
		T effect = effectObj.GetComponent<T>();
		effects.Add(effect);
		return effect;
	}
}
