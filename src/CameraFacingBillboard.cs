/*
 * Turns this object to face the same way as the camera tagged MainCamera, which it looks up 1.05
 * seconds after Start.
 */
using UnityEngine;

public class CameraFacingBillboard : MonoBehaviour
{
	private Camera m_Camera;
	bool isOK;
	void Start ()
	{
		isOK = false;
		Invoke("lte",1.05f);
	}
	void lte()
	{
		m_Camera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		isOK = true;
	}
	void Update()
	{
		if(isOK)
		transform.LookAt(transform.position + m_Camera.transform.rotation * Vector3.forward,m_Camera.transform.rotation * Vector3.up);
	}
}
