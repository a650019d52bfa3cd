/*
 * Places pooled view objects along the road spline at a fixed step and keeps them a set distance
 * ahead of the player's spline position. InitGeneratePosition lays out the first stretch and fixes
 * the step and the look-ahead. StartGenerateViews then lets Update top up the views each frame.
 * Each view reuses an inactive pooled instance when one exists, and its
 * AutoRecycleBehindGameObject is pointed at the ball.
 */
using System;
using UnityEngine;
using FluffyUnderware.Curvy;

public class ViewsGeneratorManager : ItemPrefabConfig<int>, ItemSpawn<int>.ItemSpawnPriority, ItemPool<GameObject>.IsItemAvailable
{
	[SerializeField] private int poolCapacity = 10;
	private ItemSpawn<int> itemSpawn;
	private ItemPool<GameObject> itemPool;
	private float nextPosition, step, aheadDistance;
	private bool generating;

	private void Awake()
	{
		itemSpawn = new ItemSpawn<int>(itemSpawnArray, this);
		itemPool = new ItemPool<GameObject>(itemPrefabs.Length, poolCapacity, this);
	}

	public int GetPriority(int spawnItem)
	{
		return spawnItem;
	}

	public bool IsItemAvailable(GameObject item)
	{
		// An inactive view counts as free, so the pool can hand it out again once it has been
		// deactivated.
		return !item.activeSelf;
	}

	private Transform Ball
	{
		get
		{
			return CurvyMainGameController.Instance.playerSplineController.GetComponentInChildren<PlayerBase>().transform;
		}
	}

	public void InitGeneratePosition(float from, float to, float step, float delay, Action onCompleted)
	{
		this.step = step;
		aheadDistance = to - from;
		// With from 0, to 50 and step 10, this places views at 0, 10, …, 50, sets aheadDistance to
		// 50 and leaves nextPosition at 60 for Update.
		for (nextPosition = from; nextPosition <= to; nextPosition += step)
		{
			GenerateView(nextPosition);
		}
		this.DelayInvoke(delay, onCompleted);
	}

	public void StartGenerateViews()
	{
		// Retargeting happens only when generating switches on; repeated calls just keep the flag
		// set.
		if (!generating)
		{
			// The ball may have been swapped for another skin since the first views were placed.
			var ball = Ball;
			foreach (var views in itemPool.Items)
			{
				foreach (var view in views)
				{
					view.GetComponent<AutoRecycleBehindGameObject>().theObject = ball;
				}
			}
		}
		generating = true;
	}

	public void StopGenerateViews()
	{
		generating = false;
	}

	private void Update()
	{
		if (!generating)
		{
			return;
		}
		var splineController = CurvyMainGameController.Instance.playerSplineController;
		// With nextPosition 60, aheadDistance 50 and the player at 15, 45 < 50 places a view at
		// 60; then 70 − 15 = 55 ends the loop. A large jump in position places several views in
		// one frame.
		while (nextPosition - splineController.AbsolutePosition < aheadDistance)
		{
			GenerateView(nextPosition);
			nextPosition += step;
		}
	}

	private void GenerateView(float distance)
	{
		CurvySpline spline = CurvyMainGameController.Instance.roadPath;
		Vector3 position = spline.InterpolateByDistance(distance);
		Quaternion rotation = Quaternion.LookRotation(spline.GetTangentByDistance(distance), Vector3.up);
		int prefab = itemSpawn.GetPrefab();
		GameObject view = itemPool.GetAvailableItem(prefab);
		if (view == null)
		{
			view = Instantiate(itemPrefabs[prefab], position, rotation, transform);
			itemPool.PushNewItemInstance(prefab, view);
		}
		else
		{
			view.transform.position = position;
			view.transform.rotation = rotation;
			view.SetActive(true);
			// Reused views are reactivated, and OnReset goes to every component in their hierarchy
			// that defines it; objects without a receiver are allowed.
			view.BroadcastMessage("OnReset", SendMessageOptions.DontRequireReceiver);
		}
		view.GetComponent<AutoRecycleBehindGameObject>().theObject = Ball;
	}
}
