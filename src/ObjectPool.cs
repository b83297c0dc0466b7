/*
 * Pool of inactive GameObjects keyed by object name. Awake creates one instance of each prefab.
 * addObject deactivates an object, parks it at (1000,1000,1000) under the pool and files it by
 * name. getObject returns the oldest parked instance, or else a fresh inactive instance of the
 * prefab with that name, or null if no prefab matches. Callers activate what they receive.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPool : MonoBehaviour {
	
	public static ObjectPool self;
	
	public List<GameObject> prefabs;
	
	Dictionary<string, List<GameObject>> dics;
	
	Vector3 initLocation;
	
	public  ObjectPool()
	{
		
	}
	void Awake () 
	{
		self = this;
		dics = new Dictionary<string, List<GameObject>>();
		initLocation = Vector3.one * 1000;
        _trans = transform;
		initObjects();
	}
	
	void initObjects()
	{
		int c = prefabs.Count;
		for(int i = 0; i < c; i++)
		{
			GameObject obj = (GameObject)Instantiate(prefabs[i], initLocation, Quaternion.identity);
			// Instances are renamed to the prefab name, without the "(Clone)" suffix, because the
			// name is the pool key.
			obj.name = prefabs[i].name;
			addObject(obj);
		}
	}

    Transform _trans;
	public void addObject(GameObject _obj)
	{
		_obj.SetActive(false);    
		_obj.transform.position = initLocation; 

        _obj.transform.parent = _trans;

		string _name = _obj.name;
		if(dics.TryGetValue(_name, out tmpList))
		{			
			tmpList.Add(_obj);
		}
		else
		{
			tmpList = new List<GameObject>();
			tmpList.Add(_obj);
			dics.Add(_name, tmpList);
		}
    }
	
	List<GameObject> tmpList;
	public GameObject getObject(string _tag)
	{
		GameObject _obj;
		if(dics.TryGetValue(_tag, out tmpList))
		{
			if(tmpList.Count > 0)
			{
				_obj = tmpList[0];
				tmpList.RemoveAt(0);
                _obj.transform.parent = null;
				return _obj;
			}
		}
		int c = prefabs.Count;
		for(int i = 0; i < c; i++)
		{
			if(prefabs[i].name.Equals(_tag))
			{
                _obj = (GameObject)Instantiate(prefabs[i], initLocation, Quaternion.identity);
				_obj.name = prefabs[i].name;
                _obj.SetActive(false);
				return _obj;
			}
		}

		return null;
	}
	
	
}
