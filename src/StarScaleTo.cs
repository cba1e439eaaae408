/*
 * Pops a star in by scaling it up with overshoot, spawns a star particle just below it and plays
 * the result-star sound. SoundManager must exist when this runs.
 */
using UnityEngine;
using System.Collections;

public class StarScaleTo : MonoBehaviour {

	public void ActionScale()
    {   
        Hashtable myHashTable = new Hashtable();
        myHashTable.Add("x", 200);
        myHashTable.Add("y", 200);
        myHashTable.Add("z", 200);
        myHashTable.Add("time", 0.2f);
        myHashTable.Add("easetype", iTween.EaseType.easeOutBack);
        iTween.ScaleTo(gameObject, myHashTable);

        GameObject particleScroll = (GameObject)Resources.Load("StarParticle/StarParicle", typeof (GameObject));
        GameObject particle = (GameObject)GameObject.Instantiate(particleScroll);
        Vector3 pos = transform.position;
        pos.y -= 20;
        // A fixed z of 9995 places the particle at that depth whatever the star's z is.
        pos.z = 9995f;
        particle.transform.position = pos;

        SoundManager.Instance().EffectSound().PlayResultStarSound();
    }


}
