/*
 * Moves the menu character object horizontally with iTween. It bobs back and forth while idle,
 * slides out on game start, and slides out, swaps character and slides back when the player is
 * changed. Each new tween first stops the running one so the looping bob does not compete with it.
 */
using UnityEngine;
using System.Collections;

public class MoveForPlayer : MonoBehaviour {
    private PlayerChangeMainMenu playerChangeMainMenu;
    private static MoveForPlayer sInstance;

    public GameObject blackBar;
    
    public static MoveForPlayer GetInstance()
    {
        return sInstance;
    }

    void Start() {
        playerChangeMainMenu = this.GetComponent<PlayerChangeMainMenu>();
        sInstance = this;
        Hashtable myHashTable = new Hashtable();
        // Moves x to 0.3 over one second and back again, repeating, in world space.
        myHashTable.Add("x", 0.3f);
        myHashTable.Add("easetype", iTween.EaseType.easeInOutQuad);
        myHashTable.Add("looptype", iTween.LoopType.pingPong);
        myHashTable.Add("time", 1f);
        iTween.MoveTo(gameObject, myHashTable);
    }

    public void GameStart()
    {
        blackBar.active = false;
        iTween.Stop(gameObject);

        Hashtable myHashTable = new Hashtable();
        myHashTable.Add("x", 7f);
        myHashTable.Add("easetype", iTween.EaseType.easeInOutQuad);
        myHashTable.Add("time", 3f);
        iTween.MoveTo(gameObject, myHashTable);
    }

    public void ChangePlayer()
    {
        iTween.Stop(gameObject);

        Hashtable myHashTable = new Hashtable();
        myHashTable.Add("x", 7f);
        myHashTable.Add("easetype", iTween.EaseType.easeInOutQuad);
        myHashTable.Add("time", 3f);
        // When the slide finishes, iTween calls ResetGameStart on this object by name, so renaming
        // that method breaks the swap.
        myHashTable.Add("oncompletetarget", gameObject);
        myHashTable.Add("oncomplete", "ResetGameStart");
        iTween.MoveTo(gameObject, myHashTable);
    }

    public void ResetGameStart()
    {
        playerChangeMainMenu.ChangeCharacter();
        Vector3 pos = transform.position;
        pos.x -= 7;
        iTween.Stop(gameObject);

        Hashtable myHashTable = new Hashtable();
        // The character is swapped while the object sits at x 7, then it slides back to x 0 over
        // three seconds.
        myHashTable.Add("x", 0f);
        myHashTable.Add("easetype", iTween.EaseType.easeInOutQuad);
        myHashTable.Add("time", 3f);
        iTween.MoveTo(gameObject, myHashTable);
        
    }
}
