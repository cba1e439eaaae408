/*
 * Test harness for ItemManager. Start initializes it, and each left click casts a ray from the
 * main camera. A Player hit shows the items, an item hit scales the item named after the hit
 * object, and a miss hides them.
 */
using UnityEngine;

public class Uitest : MonoBehaviour
{
    void Start()
    {
        Singleton<ItemManager>.Instance.Init();
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray tray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(tray, out hit))
            {                
                string collisionName = hit.collider.gameObject.name;
                Debug.Log("collname " + collisionName);
                if (hit.collider.tag == "Player")
                {
                    Singleton<ItemManager>.Instance.Show(true);
                    Debug.Log("collision");
                }
                else if (hit.collider.tag == "item")
                {
                    Singleton<ItemManager>.Instance.Scale(collisionName);
                }
            }
            else
            {
                Debug.Log("fail");
                Singleton<ItemManager>.Instance.Show(false);
            }
        }

        // Forwards every frame to ItemManager.
        Singleton<ItemManager>.Instance.Update();
    }
}
