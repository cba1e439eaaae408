/*
 * Runs an attack-zoom camera that sits as a child of the follow camera. AttackCameraOn takes over
 * from the follow camera, snaps to the parent's pose and eases up to attackHeight. While it is on,
 * LateUpdate keeps the camera looking at the player and swaps the wall to a transparent unlit
 * shader whenever the wall lies between the camera and the player. InitAttackCamera eases back to
 * the parent, and when that completes it hands control back and turns itself off.
 */
using UnityEngine;
using System.Collections;

public class AttackCamera : MonoBehaviour {
	
	Camera attackCamera;
	
	Transform myTransform;
	
	Transform playerTransform;
	
	Transform parentTransform;
	
	FollowCharacter followCharacter;
	
	public GameObject wall;
	
	Shader wallOriginShader;
	Shader addtiveShader;
	
	Ray ray;
	
	float cameraModeChangetime = 0.3f;
		
	public float attackHeight = 12.5f;
	
	float offset = -3;
	
	void Start () 
	{
		myTransform = transform;
		parentTransform = myTransform.parent.transform;
		attackCamera = myTransform.camera;
		
		// playerTransform is read once from CharacterManager's own transform, while the occlusion
		// ray below reads its myTransform field on every frame.
		playerTransform = CharacterManager.Instance().transform;
		
		attackCamera.enabled = true;
		
		followCharacter = parentTransform.GetComponent<FollowCharacter>();
		
		// wallOriginShader keeps the wall's own shader so it can be restored; the addtiveShader
		// value assigned here is replaced on the next line.
		addtiveShader = wallOriginShader = wall.renderer.material.shader;
		
		addtiveShader = Shader.Find("Unlit/Transparent");
		
		attackCamera.enabled = false;
		enabled = false;
	}	
	
	public void AttackCameraOn()
	{
		followCharacter.SetGameCamera(false);
		attackCamera.enabled = true;
		// Start left this component off; LateUpdate tracks the player while the zoom is on.
		enabled = true;
		
		InitCamera();
		
		// Stopping a return tween that is still running prevents its completion handler from
		// switching this camera off in the middle of the zoom.
		iTween.Stop(gameObject);	
			
		Hashtable position = new Hashtable();
		position.Add("y", attackHeight);
		position.Add("time", cameraModeChangetime);
		position.Add("easetype", iTween.EaseType.easeOutExpo);
		
		iTween.MoveTo(gameObject, position);
	}
	
	void LateUpdate()
	{
		myTransform.LookAt(playerTransform.position);
		
		Vector3 p = CharacterManager.Instance().myTransform.position;
		// The ray aims 3 units below the character's position, because offset is -3.
		p.y += offset;
		
		ray.origin = myTransform.position;
		ray.direction = p - myTransform.position;
		
		RaycastHit hit;
		if(wall.collider.Raycast(ray, out hit, 1000)) 
		{
			// Squared distances are compared to avoid square roots. The wall turns transparent
			// only when the hit point is nearer than the character: a character 25 units away and
			// a wall hit 10 units away gives 625 > 100.
			if(Vector3.SqrMagnitude(myTransform.position - CharacterManager.Instance().myTransform.position) > Vector3.SqrMagnitude(myTransform.position - hit.point))
			{
				wall.renderer.material.shader = addtiveShader;
			}
			else
			{
				wall.renderer.material.shader = wallOriginShader;
			}
		}else{
			wall.renderer.material.shader = wallOriginShader;
		}
	}
	
	void InitCamera()
	{
		myTransform.position = parentTransform.position;
		myTransform.rotation = parentTransform.rotation;
	}
	
	public void InitAttackCamera()
	{
		iTween.Stop(gameObject);

		Hashtable position = new Hashtable();
		position.Add("x", parentTransform.position.x);
		position.Add("y", parentTransform.position.y);
		position.Add("z", parentTransform.position.z);
		position.Add("time", cameraModeChangetime);
		position.Add("easetype", iTween.EaseType.easeOutExpo);
		// Control returns to the follow camera only when this tween completes.
		position.Add("oncomplete", "CompleteAttackZoomModeProcess");
		position.Add("oncompletetarget", gameObject);
		
		iTween.MoveTo(gameObject, position);
		
	}
	
	public void CompleteAttackZoomModeProcess()
	{
		followCharacter.SetGameCamera(true);
		attackCamera.enabled = false;
		enabled = false;
	}
}
