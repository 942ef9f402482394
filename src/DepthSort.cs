/*
 * Sets each object's z from its y so that higher objects sit farther back. Static objects are
 * placed only once, at start.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DepthSort : MonoBehaviour
{
	#region COMMON
	[SerializeField] private bool m_isStatic;
	[SerializeField] private float m_zOffset;
	#endregion

	#region ENGINE
	private void Start()
	{
		AssignSortOrder();
	}

	private void Update()
	{
		if (!m_isStatic)
		{
			AssignSortOrder();
		}
	}
	#endregion

	#region UPDATE
	private void AssignSortOrder()
	{
		// For example, y 2 with an offset of 0.5 gives z 1.5.
		transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.y - m_zOffset);
	}
	#endregion
}
