/*
 * Reuses scene objects by name instead of creating and destroying them each time. GetObject takes
 * an inactive instance from the prefab name's queue, or instantiates a fresh one renamed to match.
 * PutObject deactivates and enqueues an object, or destroys it once the queue holds MaxCount.
 * Preload fills a queue ahead of use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ObjectPool : MonoBehaviour {
    public static ObjectPool instance;

    /// <summary>
    /// Keyed by GameObject name, so two prefabs sharing a name share one queue.
    /// </summary>
    private Dictionary<string, Queue<GameObject>> pool;//对象池容器

    private int maxCount = int.MaxValue;//最大值
    public int MaxCount
    {
        get
        {
            return maxCount;
        }
        set
        {
            // Negative values clamp to 0, and at 0 PutObject destroys every object returned.
            maxCount = Mathf.Clamp(value, 0, int.MaxValue);
        }
    }

    private void Awake()
    {
        instance = this;
        pool = new Dictionary<string, Queue<GameObject>>();
    }

    public GameObject GetObject(GameObject go, Vector3 position, Quaternion rotation, Transform parent, Space space = Space.World)
    {
        //使用名字标识对象身份
        if (!pool.ContainsKey(go.name))
        {
            pool.Add(go.name, new Queue<GameObject>());
        }

        //判断是否有足够的物体可以获取
        if (pool[go.name].Count == 0)
        {
            //创建物体
            GameObject newG = Instantiate(go, position, rotation, parent);

            //命名 取出来时的名字要对应池中的名字
            newG.name = go.name;
            if (space != Space.World)
            {
                newG.transform.localPosition = position;
            }
            return newG;
        }
        else
        {
            //拿到指定物体 并激活 从前进中出队
            GameObject g = pool[go.name].Dequeue();
            g.SetActive(true);
            g.transform.SetParent(parent);
            //设置信息
            if (space == Space.World)
            {
                g.transform.position = position;
            }
            else
            {
                g.transform.localPosition = position;
            }
            // Rotation is always set in world space, whatever space says.
            g.transform.rotation = rotation;
            return g;
        }
    }

    public void PutObject(GameObject go, float t)
    {
        // go.name must already be a key, created by GetObject or Preload, or this lookup throws. t
        // delays destruction only when the queue is full.
        if (pool[go.name].Count >= MaxCount)
        {
            Destroy(go, t);
            return;
        }
        //失活，入队
        go.SetActive(false);
        pool[go.name].Enqueue(go);
    }

    public void Preload(GameObject go, int number, Transform parent)
    {
        if (!pool.ContainsKey(go.name))
        {
            pool.Add(go.name, new Queue<GameObject>());
        }
        for (int i = 0; i < number; i++)
        {
            GameObject g = Instantiate(go, parent);
            g.name = go.name;
            g.SetActive(false);
            pool[go.name].Enqueue(g);
        }
    }


}
