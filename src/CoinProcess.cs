/*
 * When a collider on layer 9 enters the trigger, plays the coin's scale effect and the coin sound.
 */
using UnityEngine;

public class CoinProcess : MonoBehaviour {
	public ScaleEventForCoin scaleEventForCoin;
	// Use this for initialization
	void Start () {
		
	}
	
	void OnTriggerEnter(Collider other) {
		if(other.gameObject.layer != 9){
			return ;
		}
		
		scaleEventForCoin.ScaleAction();
		SoundManager.Instance().EffectSound().PlayCoinSound();
	}
}
