/*
 * Shows the first n listed stars, hides the rest and repositions the grid, so n of 0 hides all.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Stars : MonoBehaviour
{
	public List<GameObject> stars;
	public UIGrid grid;
	
	public void setNumStars(int n)
	{
		this.stars.ForEach((GameObject x) =>
		{
			x.SetActive( this.stars.IndexOf(x) < n );
		});
		
		this.grid.Reposition();
	}
}
