/*
 * Object pool keyed by prefab name. Each prefab gets a Target with a holder child under the pool
 * that holds its instances. SetSpawn reuses an inactive instance, recreates destroyed ones or
 * makes a new one, and SetRecycleOrDestroy returns an instance by reparenting and deactivating it.
 * Update pre-spawns each target's preSpawnNum a few per frame. On a RectTransform the pool builds
 * UI holders and parents objects without keeping world positions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Pool : MonoBehaviour
{
	private Transform myTF;

	/// <summary>
	/// When true, holders get RectTransforms and SetParent keeps local values rather than world
	/// position.
	/// </summary>
	private bool isRectTransform;

	public bool isDontDestroyOnLoad;

	/// <summary>
	/// 缓冲时间
	/// </summary>
	public float preSpawnDelaytime;
	[SerializeField]
	private List<Target> targets;
	/// <summary>
	/// Pre-spawn cursor: objects made this frame and the index of the target being filled.
	/// </summary>
	private int curPreSpawnNumWithFrame;
	private int curPreSpawnTargetsI;
	/// <summary>
	/// 每帧的预孵化数量
	/// </summary>
	public int preSpawnNumWithFrame = 1;

	private Dictionary<string,int> targetDic = new Dictionary<string,int>();
	private bool isPreSpawn = true;

	private void Awake()
	{
		myTF = transform;

		if (GetComponent<RectTransform>() != null)
		{
			isRectTransform = true;
		}

		for (int i = 0; i < targets.Count; i++)
		{
			// Dictionary.Add throws on a repeated key, so configured prefabs need distinct names.
			targetDic.Add(targets[i].Obj.name, i);

			if (isRectTransform)
			{
				targets[i].spawnParentTF = new GameObject(targets[i].Obj.name).AddComponent<RectTransform>().transform;
			}
			else
			{
				targets[i].spawnParentTF = new GameObject(targets[i].Obj.name).transform;
			}
			targets[i].spawnParentTF.SetParent(myTF, !isRectTransform);
		}
	}

	private void Start()
	{
		if (isDontDestroyOnLoad)
			DontDestroyOnLoad(gameObject);
		StartCoroutine(StartPreSpawn(preSpawnDelaytime));

	}
	//缓冲
	IEnumerator StartPreSpawn(float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		if (curPreSpawnTargetsI < targets.Count)
		{
		}
	}

	private void Update()
	{
		//同步方法
		if (isPreSpawn && targets.Count > 0)
		{
			curPreSpawnNumWithFrame = 0;
			// Each step either adds one instance or moves to the next target, and both count
			// toward preSpawnNumWithFrame. Example: limit 2 and preSpawnNum 3 and 1: frame 1 adds
			// two to the first target, frame 2 adds its third and moves on, frame 3 fills the
			// second target and ends pre-spawning.
			while (curPreSpawnNumWithFrame < preSpawnNumWithFrame)
			{
				if (targets[curPreSpawnTargetsI].spawnObjs.Count < targets[curPreSpawnTargetsI].preSpawnNum)
				{
					targets[curPreSpawnTargetsI].SetAddObj(isRectTransform);
				}
				else
				{
					curPreSpawnTargetsI++;
					if (curPreSpawnTargetsI >= targets.Count)
					{
						isPreSpawn = false;
						break;
					}
				}
				curPreSpawnNumWithFrame++;
			}

		}
	}

	/// <summary>
	/// 同一帧生成只能生成一次，会报错
	/// </summary>
	/// <param name="obj"></param>
	/// <param name="position"></param>
	/// <param name="rotation"></param>
	/// <param name="parentTF"></param>
	/// <returns></returns>
	public GameObject SetSpawn(GameObject obj, Vector3 position, Quaternion rotation, Transform parentTF = null,bool isAutoShow = true)
	{
		int targetI;
		// Lookup uses the name only, so a different prefab with an already registered name gets
		// the first prefab's instances.
		if (targetDic.TryGetValue(obj.name, out targetI))
		{
			return targets[targetI].SetSpawn(position, rotation, parentTF, isRectTransform,isAutoShow);
		}

		// An unknown prefab is registered as a new target at the end of the list; its preSpawnNum
		// stays 0, so pre-spawning adds nothing to it.
		int targetsI = targetDic.Count;
		targetDic.Add(obj.name, targetsI);
		Target addTarget = new Target();
		addTarget.Obj = obj;

		if (isRectTransform)
		{
			addTarget.spawnParentTF = new GameObject(addTarget.Obj.name).AddComponent<RectTransform>().transform;
		}
		else
		{
			addTarget.spawnParentTF = new GameObject(addTarget.Obj.name).transform;
		}
		addTarget.spawnParentTF.SetParent(myTF, !isRectTransform);
		// Makes one inactive instance now, which the SetSpawn below then hands out.
		addTarget.SetAddObj(isRectTransform);
		targets.Add(addTarget);
		return targets[targetsI].SetSpawn(position, rotation, parentTF, isRectTransform,isAutoShow);
	}

	public GameObject SetSpawn(GameObject obj, Vector3 position)
	{
		return SetSpawn(obj, position, Quaternion.identity);
	}

	public void SetHideAll()
	{
		for (int i = 0; i < targets.Count; i++)
		{
			for (int j = 0; j < targets[i].spawnObjs.Count; j++)
			{
				// Destroyed entries are removed, and j is stepped back so the next entry is not
				// skipped.
				if (targets[i].spawnObjs[j] != null)
				{
					if (targets[i].spawnObjs[j].activeInHierarchy)
					{
						targets[i].spawnObjs[j].SetActive(false);
					}
				}
				else
				{
					targets[i].spawnObjs.RemoveAt(j);
					j--;
				}
			}
		}
	}

	public static void SetRecycleOrDestroy(GameObject obj)
	{
		PoolSign poolSign = obj.GetComponent<PoolSign>();

		if (poolSign != null)
		{
            // Moved under its holder, keeping its world position, then deactivated; objects
            // without a PoolSign are destroyed instead.
            if (obj.transform.parent != poolSign.spawnParentTF)
            {
                obj.transform.parent = poolSign.spawnParentTF;
            }
			obj.SetActive(false);
		}
		else
		{
			Destroy(obj);
		}
	}

	[System.Serializable]
	class Target
	{
		public GameObject Obj;
		public int preSpawnNum;

		/// <summary>
		/// Holder made by Pool; free instances are parented back to it.
		/// </summary>
		internal Transform spawnParentTF;
		internal List<GameObject> spawnObjs = new List<GameObject>();

		//标记curI 作用
		private int curI;
		//标记起始下标，防止多次循环
		private int startI;

		public void SetAddObj(bool isRTF)
		{
			GameObject go = GameObject.Instantiate(Obj);
            go.AddComponent<PoolSign>().spawnParentTF = spawnParentTF;
            // Adds the index at creation so each instance gets a distinct name.
            go.name += spawnObjs.Count.ToString();
			go.transform.SetParent(spawnParentTF, !isRTF);
			go.SetActive(false);
			spawnObjs.Add(go);
		}

		//gameobject被destroy后修正
		private GameObject SetFixMissObj(int SpawnObjsI,bool isRTF)
		{
			GameObject go = GameObject.Instantiate(Obj);
            go.AddComponent<PoolSign>().spawnParentTF = spawnParentTF;
            go.name += SpawnObjsI.ToString();
			go.transform.SetParent(spawnParentTF, !isRTF);
			go.SetActive(false);
			// Replaces the destroyed entry in place so the indices stay the same.
			spawnObjs[SpawnObjsI] = go;
			return spawnObjs[SpawnObjsI];
		}

		public GameObject SetSpawn(Vector3 position, Quaternion rotation, Transform parentTF,bool isRTF,bool isAutoShow)
		{

			Transform tempSpawnTF = SetFindHideObj(isRTF).transform;

			if (parentTF == null)
			{
				if (tempSpawnTF.parent != spawnParentTF)
				{
					tempSpawnTF.SetParent(spawnParentTF, !isRTF);
				}
			}
			else
			{
				tempSpawnTF.SetParent(parentTF, !isRTF);
			}
			tempSpawnTF.position = position;
			tempSpawnTF.rotation = rotation;
			// With isAutoShow false the instance stays inactive, so the pool counts it as free
			// until the caller activates it.
			if (isAutoShow)
			tempSpawnTF.gameObject.SetActive(true);

			return tempSpawnTF.gameObject;
		}

		/// <summary>
		/// 找不到隐藏的池对象，生成新的，存到池队列中
		/// </summary>
		/// <returns></returns>
		private GameObject SetFindHideObj(bool isRTF)
		{
			// Searches from the cursor to the end, then wraps from 0 up to where it started.
			// Example: four instances, cursor 2, entries 2 and 3 active, entry 0 inactive: the
			// second loop returns entry 0 and leaves the cursor at 1.
			startI = curI;
			while (curI < spawnObjs.Count)
			{
				if (spawnObjs[curI] != null)
				{
					if (!spawnObjs[curI].activeInHierarchy)
					{
						curI++;
						return spawnObjs[curI - 1];
					}
				}
				else
				{
					curI++;
					return SetFixMissObj(curI - 1, isRTF);
				}
				curI++;
			}

			curI = 0;

			while (curI < startI)
			{
				if (curI >= spawnObjs.Count)
				{
					break;
				}
				if (spawnObjs[curI] != null)
				{
					if (!spawnObjs[curI].activeInHierarchy)
					{
						curI++;
						return spawnObjs[curI - 1];
					}
				}
				else
				{
					curI++;
					return SetFixMissObj(curI - 1, isRTF);
				}
				curI++;
			}
			// Every instance is in use: adds one to the list and restarts the cursor at 0.
			SetAddObj(isRTF);
			curI = 0;
			return spawnObjs[spawnObjs.Count - 1];
		}
	}
}
