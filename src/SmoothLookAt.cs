/*
 * Turns this object toward a target in LateUpdate, after other scripts have moved things that
 * frame. Smooth mode eases its facing toward the target; otherwise it snaps, and fades an alpha
 * value toward 0 inside minDistance and toward 1 beyond it.
 */
using System;
using UnityEngine;

[AddComponentMenu("Camera-Control/Smooth Look At CS")]
public class SmoothLookAt : MonoBehaviour 
{
	public Transform target;
	Color color;
	private Transform _myTransform;
   
	public float damping = 6.0f;
	public bool smooth = true;
	public float minDistance=10;
    public string property = String.Empty;
    private float alpha=1.0f;
	void Awake() 
	{
		_myTransform = transform;   
	}
        
	void Start()
	{

	}

    void Update()
    {

    }
    void LateUpdate () 
	{
		if ( target ) 
		{
			if ( smooth )
			{
				Quaternion rotation = Quaternion.LookRotation(target.position - _myTransform.position);
				// The factor is deltaTime*damping: at 60 fps with damping 6, each frame covers 10%
				// of the remaining angle.
				_myTransform.rotation = Quaternion.Slerp(_myTransform.rotation, rotation, Time.deltaTime * damping);
			}
			else
			{
				// Aims the local -Z axis, not the forward axis, along the direction to the target.
				_myTransform.rotation = Quaternion.FromToRotation (-Vector3.forward, (new Vector3(target.position.x, target.position.y, target.position.z) - _myTransform.position).normalized);

				float dist = Vector3.Distance(target.position,_myTransform.position);
			

				if(dist < minDistance)
				{
					alpha = Mathf.Lerp(alpha, 0, Time.deltaTime*2.0f);
                    
				}
				else
				{
					alpha = Mathf.Lerp(alpha, 1, Time.deltaTime*2.0f);
					
				}
			}         
		}
	}

}
