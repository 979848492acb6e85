/*
 * Represents one run-time segment of the course. It holds the segment's transform, its exits (the
 * children of an "exits" child object) and the child segments linked to them. It spawns its
 * obstacles and random power-ups from BlocData at positions relative to itself. transform must be
 * set before SetExits or SetObstacles. Release deactivates the object and nulls the exit and child
 * collections, so a released SubBloc needs new collections before those methods are used again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class that implements the concept of SubBloc. 
/// THIS will be the real course ground! all obstacles, triggers, etc will be children of this component!
/// </summary>
public class SubBloc 
{
    /// <summary>
    /// An exit point of a segment: the exit's GameObject and the segment that owns it; Release
    /// drops both references.
    /// </summary>
    public class Exit
    {
        public GameObject gameObject;
        public SubBloc bloc;

        public Exit(SubBloc parent)
        {
            bloc = parent;
        }

        public void Release()
        {
            bloc = null;
            gameObject = null;
        }
    }

    public string name ;           //id - name
    public int id; 
    public SubBloc parent;            //parent subBloc
    /// <summary>
    /// Keyed by Exit instance. Exit does not override equality, so keys compare by reference and
    /// each Exit maps to at most one child. Adding the same exit again throws.
    /// </summary>
    public Dictionary<Exit, SubBloc> childs;     //exits of bloc and childs
    public List<Exit> exits;               //exits
    public Transform transform;
    public string blocName;
    public SubBlocInfo info;
    

    public SubBloc()
    {
        info = null;
        name = "";
        blocName = "";
        childs = new Dictionary<Exit, SubBloc>();
        exits = new List<Exit>();
        parent = null;
    }

    /// <summary>
    /// The data argument is not read. Exits come only from the children of the "exits" child, in
    /// child order, and are appended, so a second call adds duplicates.
    /// </summary>
    public void SetExits(BlocData.SubBlocData data)
    {
        Transform ex = transform.FindChild("exits");
        for (int i = 0; i < ex.childCount; i++)
        {
            Exit e = new Exit(this);
            GameObject g = ex.GetChild(i).gameObject;
            e.gameObject = g;
            exits.Add(e);
        }
    }

    public void SetObstacles(BlocData.SubBlocData data)
    {
        for (int i = 0; i < data.obstacles.Count; i++)
        {
            // Power-up entries are matched by exact type; they go to SetPower and may spawn
            // nothing.
            if (data.obstacles[i].GetType() == typeof(BlocData.PowerUpData))
            {
                BlocData.PowerUpData pData = data.obstacles[i] as BlocData.PowerUpData;

                SetPower(pData);
            }
            else
            {
                // Every other entry fetches an object by name from the factory. The stored offset
                // is added to the segment position without being rotated by the segment, while the
                // stored rotation is combined with the segment's.
                GameObject obj = Game.Instance.factory.GetObject(data.obstacles[i].name);
                obj.SetActive(true);
                BaseObstacle o = obj.GetComponent<BaseObstacle>();
                obj.transform.position = transform.position + data.obstacles[i].position;
                obj.transform.rotation = transform.rotation * data.obstacles[i].rotation;

                // CoinsGenerator is matched by exact type, while Animal and TriggerTutorial are
                // matched with is; each gets fields copied from the entry cast to the matching
                // data type.
                if (o.GetType() == typeof(CoinsGenerator))
                {
                    (o as CoinsGenerator).InitCoinsGen(data.obstacles[i] as BlocData.CoinsGeneratorData);
                }

                if (o.tag == "Animal" && o is Animal)
                {
                    (o as Animal).SetWayPoint = transform.position + (data.obstacles[i] as BlocData.AnimalData).wayPoint;
                }

                if (o is TriggerTutorial)
                {
                    (o as TriggerTutorial).action = (data.obstacles[i] as BlocData.TriggerTutorial).action;
                    (o as TriggerTutorial).endTutorial = (data.obstacles[i] as BlocData.TriggerTutorial).endTutorial;
                    (o as TriggerTutorial).shirtAvailable = (data.obstacles[i] as BlocData.TriggerTutorial).showDrink;
                    (o as TriggerTutorial).showInfo = (data.obstacles[i] as BlocData.TriggerTutorial).showText;
                    (o as TriggerTutorial).textInfo = (data.obstacles[i] as BlocData.TriggerTutorial).textInfo;
                    (o as TriggerTutorial).timeHideInfo = (data.obstacles[i] as BlocData.TriggerTutorial).timeHideInfo;
                }

                // The segment transform is handed over before Init, and Init runs before Begin.
                o.SubBlocTransform = transform;
                o.Init();
                o.Begin();
            }
        }
    }

    public void AddChildBlocForExit(Exit e, SubBloc b)
    {
        childs.Add(e, b);
    }

    /// <summary>
    /// Exits are released before the lists are cleared and nulled. Child SubBlocs are only
    /// unlinked, not released. The game object is deactivated rather than destroyed, and id becomes
    /// -1.
    /// </summary>
    public void Release()
    {
        parent = null;
        name = "";

        for (int i = 0; i < exits.Count; i++)
        {
            exits[i].Release();
        }

        exits.Clear();
        childs.Clear();

        if (transform && transform.gameObject)
            transform.gameObject.SetActive(false);

        id = -1;

        transform = null;
        info = null;
        childs = null;
        exits = null;
    }

    private void SetPower(BlocData.PowerUpData powerData)
    {
        string powerName = "";

        //Power Up????
        if (UnityEngine.Random.Range(0.0f, 100.0f) < 6.0f)
        {
            float r = UnityEngine.Random.Range(0.0f, 1.0f);
            if (r <= 0.01f)
            {
                //mistery
                powerName = "ITEM mistery_cube";
            }
            else if (r > 0.01f && r <= 0.15f)
            {
                //X2 coins
                powerName = "ITEM gold_x2";
            }
            else if (r > 0.15f && r <= 0.3)
            {
                //X2 points
                powerName = "ITEM points_x2";
            }
            else if (r > 0.3f && r <= 0.45f)
            {
                //MAGNET
                powerName = "ITEM magnet";
            }
            else if (r > 0.45f && r <= 0.6f)
            {
                //BOOTS
                powerName = "ITEM boots";
            }
            else
            {
                // In that last 40%, exterior blocs get the bow; otherwise r2 up to 0.3 gives boots
                // and both remaining branches give points x2.
                if (Biomes.isExterior(blocName))
                {
                    //extra BOW
                    powerName = "ITEM arc";
                }
                else
                {
                    float r2 = UnityEngine.Random.Range(0.0f, 1.0f);

                    if (r2 <= 0.3f)
                    {
                        //BOOTS
                        powerName = "ITEM boots";
                    }
                    else if (r2 > 0.3f && r2 < 0.6f)
                    {
                        //X2 POINTS
                        powerName = "ITEM points_x2";
                    }
                    else
                    {
                        //X2 POINTS
                        powerName = "ITEM points_x2";
                    }
                }
            }

            GameObject obj = Game.Instance.factory.GetObject(powerName);
            obj.SetActive(true);
            PowerUp o = obj.GetComponent<PowerUp>();
            // The power-up is lifted 1.2 units and turned 180 degrees about world Y on top of the
            // segment and entry rotations.
            obj.transform.position = transform.position + powerData.position + Vector3.up * 1.2f;
            obj.transform.rotation = Quaternion.Euler(0, 180, 0) * transform.rotation * powerData.rotation;
            o.Init();
        }
    }
}
