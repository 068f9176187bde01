/*
 * Assigns drinks to free spots on a tray. Init queues every spot. AddDrink takes the oldest free
 * spot and maps the drink to it, or logs a warning and returns the fallback parent when no spot is
 * free. RemoveDrink puts a drink's spot back at the end of the queue. Example with three spots:
 * add A and B (spots 1 and 2), remove A (queue is 3, 1), then add C, which gets spot 3.
 */
using System.Collections.Generic;
using NLog;
using UnityEngine;
using Alsanor.Adv5.Cafe;
using Alsanor.Adv5.Services;

public class DrinkTrayController
{
	private readonly Log Log = Log.Logger<DrinkTrayController>();
	
	private readonly Dictionary<DrinkState, DrinkSpotView> drinkPlacements = new Dictionary<DrinkState, DrinkSpotView>();
	private readonly Queue<DrinkSpotView> spotQueue = new Queue<DrinkSpotView>();
	private DrinkTrayView view;

	public DrinkTrayController(DrinkTrayView view)
	{
		this.view = view;
	}

	public void Init()
	{
		// Clearing first keeps a repeated Init from queuing the same spots twice.
		spotQueue.Clear();
		foreach (DrinkSpotView spotView in view.DrinkSpots)
		{
			spotQueue.Enqueue(spotView);
		}
	}

	public void RemoveDrink(DrinkState drinkState)
	{
		// A drink with no spot (added while the tray was full, or already removed) only logs a
		// warning.
		if (!drinkPlacements.TryGetValue(drinkState, out DrinkSpotView freeSpot))
		{
			Log.Warn("Failed removing drink from tray: {0}",drinkState.Data.Id);
			return;
		}

		spotQueue.Enqueue(freeSpot);
		drinkPlacements.Remove(drinkState);
	}
	
	public Transform AddDrink(DrinkState drinkState, Transform fallbackDrinkParent)
	{
		if (spotQueue.Count == 0)
		{
			Log.Warn("Failed adding drink to tray. No free spot!");
			return fallbackDrinkParent;
		}

		DrinkSpotView freeSpot = spotQueue.Dequeue();
		// The indexer overwrites an existing entry, so adding the same drink again maps it to a
		// new spot and leaves its earlier spot out of the queue.
		drinkPlacements[drinkState] = freeSpot;
		return freeSpot.transform;
	}
}
