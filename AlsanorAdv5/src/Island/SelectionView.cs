/*
 * Inspector colours for the valid, valid-obstacle and invalid states, plus selection grids for
 * each building size.
 */
using UnityEngine;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
	public class SelectionView : MonoBehaviour
	{
		public Color ValidColor; 
		public Color ValidObstacleColor;		
		public Color InvalidColor; 
					    
		public SelectionViewGridSize[] BuildingSizes; 
	}
	
}
