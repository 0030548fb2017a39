/*
 * Graph point with the search fields that FindPath resets and fills.
 */
using UnityEngine;

public class Vertex
{
	public float x;
	public float y;

	public float Dist = float.MaxValue;
	public bool IsVisit;

	public Vertex LastVertex;

	public float Resistance;
}
