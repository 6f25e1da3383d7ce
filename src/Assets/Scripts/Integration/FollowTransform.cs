/*
 * Each frame, copies a target's position plus Offset and another transform's rotation, turned by
 * the Euler OffsetRotation, onto this object. OnFixedUpdate picks which of Update or FixedUpdate
 * does the copying, so only one of them ever acts. Local chooses between local and world values.
 * While m_FollowObject is null nothing is copied, not even rotation, and rotation also needs
 * m_RotationObject.
 */
using UnityEngine;

public partial class FollowTransform : MonoBehaviour 
{
	
	public Transform m_FollowObject;
	
	/// <summary>
	/// Can be a different transform from m_FollowObject; rotation is skipped while this is null,
	/// even when Rotation is true.
	/// </summary>
	public Transform m_RotationObject;
	
	public bool Movement = true;

	public bool Rotation = true;

	public bool OnFixedUpdate = true;
	
	public bool Local;
	
	void Update () 
	{
		if ( m_FollowObject != null && !OnFixedUpdate )
		{
			if ( Movement ) 
			{
				if ( Local )
					transform.localPosition = m_FollowObject.localPosition + Offset;
				else
			 	 transform.position = m_FollowObject.position + Offset;
			}
			
			if ( Rotation && m_RotationObject != null ) 
			{
				// The offset is multiplied on the right, so it turns the object in the source
				// rotation's own frame.
				if ( Local )
					transform.localRotation = m_RotationObject.localRotation * Quaternion.Euler ( OffsetRotation );
				else
					 transform.rotation = m_RotationObject.rotation * Quaternion.Euler ( OffsetRotation );
			}
		}
	}
	
	void FixedUpdate () 
	{
		// Does the same work as Update, but only when OnFixedUpdate is true, so the copy follows
		// the physics step.
		if ( m_FollowObject != null && OnFixedUpdate )
		{
			if ( Movement ) 
			{
				if ( Local )
					transform.localPosition = m_FollowObject.localPosition + Offset;
				else
			 	   transform.position = m_FollowObject.position + Offset;
			}
			
			if ( Rotation && m_RotationObject != null ) 
			{
				if ( Local )
					transform.localRotation = m_RotationObject.localRotation * Quaternion.Euler ( OffsetRotation );
				else
			 	   transform.rotation = m_RotationObject.rotation * Quaternion.Euler ( OffsetRotation );
			}
		}
	}
}
