/*
 * Holds the building catalogue and every placed instance, saves them to PlayerPrefs as JSON along
 * with the floor count, and builds the scene from them. Start runs ReadData, then CreateFloors,
 * then CreateMenuHouses. CreateFloors rebuilds the floor objects and the pointers grid, then after
 * a short delay places a House under each saved position and offers the offline earnings summed
 * from those houses. House objects and ItemHouse rows refer back by building and instance index
 * and call SaveData after each change; offline earnings are checked again when focus returns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Design data edited in the inspector; after loading, ReadData keeps only buidingDatas from the
/// save and refills every other field from the inspector values.
/// </summary>
[Serializable]
public class Buiding
{
    public string Name;
    public int RequireLevel;
    public ulong Revenue;
    public float RevenueCoefficient;
    public float TimeBuilding = 5f;
    public ulong Price;
    public List<BuidingUpgrade> buidingUpgrades;
    public List<BuidingData> buidingDatas;
}
[Serializable]
public class BuidingUpgrade
{
    public Sprite Sprite;
    public int UpgradeLevel;
}
[Serializable]
public class BuidingData
{
    /// <summary>
    /// -1 marks an instance still under construction; House treats any value at or below -1 that
    /// way and sets it to 1 when building ends.
    /// </summary>
    public int CurrentLevel;
    /// <summary>
    /// Vector.x == floor index;;
    /// Vector.y == position index
    /// </summary>
    public Vector2 Position;
}

public class HouseController : MonoBehaviour
{
    public static HouseController Instance;

    public List<Buiding> buidings;

    /// <summary>
    /// Slot objects indexed as [floor row, slot], four slots per floor, filled by CreateFloors;
    /// BuidingData.Position indexes into it the same way.
    /// </summary>
    public GameObject[,] pointers;

    [HideInInspector]
    public int houseToBuidingIndex = -1;

    public Color upgradeColor;
    public Color buildColor;
    public Color accelerationColor;

    public GameObject ContentGame;

    private void Awake()
    {
        // Set in Awake so other components can reach the controller from their own Start.
        Instance = this;
    }

    public void ReadData()
    {
        // With no save yet, the inspector defaults are written as the first save.
        if (!PlayerPrefs.HasKey("buildingDatas"))
        {
            //No data saved yet, save default data

            SaveData();
        }
        else
        {
            //Read save data

            string jsonData = PlayerPrefs.GetString("buildingDatas");
            Buiding[] array = JsonHelper.FromJson<Buiding>(jsonData);

            // The inspector list is kept so its design fields can be copied onto the loaded
            // entries; saved and inspector entries are matched by position only.
            List<Buiding> temp = buidings;
            buidings = new List<Buiding>(array);

            for (int i = 0; i < buidings.Count; i++)
            {
                buidings[i].Name = temp[i].Name;
                buidings[i].RequireLevel = temp[i].RequireLevel;
                buidings[i].Revenue = temp[i].Revenue;
                buidings[i].RevenueCoefficient = temp[i].RevenueCoefficient;
                buidings[i].TimeBuilding = temp[i].TimeBuilding;
                buidings[i].Price = temp[i].Price;
                buidings[i].buidingUpgrades = temp[i].buidingUpgrades;
            }

            // Buildings added to the inspector after the save are appended with their default
            // data, so 6 configured and 5 saved appends the sixth.
            if (temp.Count > buidings.Count)
            {
                for (int i = buidings.Count; i < temp.Count; i++)
                {
                    buidings.Add(temp[i]);
                }
            }
        }

        // Two floors when nothing was saved.
        floorCount = PlayerPrefs.GetInt("floorCount", 2);
    }
    
    public void SaveData()
    {
        string jsonData = JsonHelper.ToJson<Buiding>(buidings.ToArray());

        PlayerPrefs.SetString("buildingDatas", jsonData);
        PlayerPrefs.Save();
    }

    void Start()
    {
        ReadData();
        CreateFloors(false);
        CreateMenuHouses();
    }

    public void EnableMove(bool isEnable)
    {
        for (int i = 0; i < pointers.GetLength(0); i++)
        {
            // Four slots per floor, matching the second dimension of pointers.
            for (int j = 0; j < 4; j++)
            {
                pointers[i, j].GetComponent<DragHandle>().enabled = isEnable;
                // DontRequireReceiver lets slots without an EnableMove handler be skipped without
                // an error.
                pointers[i, j].SendMessage("EnableMove", isEnable, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
    public void EnableContruct(bool isEnable, int indexToBuild = -1)
    {
        // Stored before the slots are toggled, so a slot that calls CreateHouses(Vector2) builds
        // this building; -1 clears it.
        houseToBuidingIndex = indexToBuild;

        for (int i = 0; i < pointers.GetLength(0); i++)
        {
            for (int j = 0; j < 4; j++)
            {
                pointers[i, j].GetComponent<DragHandle>().enabled = isEnable;
                pointers[i, j].SendMessage("EnableContruct", isEnable, SendMessageOptions.DontRequireReceiver);
            }
        }

        if (isEnable)
        {
            // The lower menu is hidden while construction mode is on; turning the mode off does
            // not restore it here.
            GameManager.Instance.EnableLowerMenu(false);
        }
    }

    public GameObject[] Floors;
    public GameObject parentFloors;
    public GameObject House;

    [HideInInspector]
    public int floorCount = 2;

    public void UnlockNewFloor()
    {
        // Saves the new count before rebuilding, and passes true so the rebuild shows no offline
        // dialog.
        floorCount++;
        PlayerPrefs.SetInt("floorCount", floorCount);
        PlayerPrefs.Save();

        CreateFloors(true);
    }

    int floorPrefabIndex;
    public void CreateFloors(bool isUnlockNew = false)
    {
        // With three floor prefabs, row r always gets prefab r % 3 whatever the floor count: for
        // four floors the start is 1, and rows 3, 2, 1, 0 get prefabs 0, 2, 1, 0.
        floorPrefabIndex = floorCount % 3;

        foreach (Transform child in parentFloors.transform)
        {
            // Unity defers Destroy to the end of the frame, so the old floors still exist while
            // the new ones are made.
            Destroy(child.gameObject);
        }

        //Alocation Positions
        pointers = new GameObject[floorCount, 4];

        for (int i = 0; i < floorCount; i++)
        {
            floorPrefabIndex--;
            if(floorPrefabIndex < 0)
            {
                floorPrefabIndex = Floors.Length - 1;
            }

            GameObject temp = Instantiate(Floors[floorPrefabIndex], parentFloors.transform, false);
            Transform childPosition = temp.transform.Find("Houses");

            for (int j = 0; j < 4; j++)
            {
                // Floors are instantiated top down, so the first one created takes the highest row
                // index and row 0 comes last.
                int index = floorCount - i - 1;
                pointers[index, j] = childPosition.GetChild(j).gameObject;

                DragHandle dragHandle = pointers[index, j].GetComponent<DragHandle>();
                // Each slot's DragHandle gets its own (row, slot) pair, the same pair stored in
                // BuidingData.Position.
                dragHandle.Position = new Vector2(index, j);
            }
            temp.SetActive(true);
        }

        // The ContentSizeFitter is disabled now and re-enabled 0.01 s later, and houses are placed
        // only in that delayed callback, after the old floors have been destroyed.
        ContentGame.GetComponent<ContentSizeFitter>().enabled = false;
        StartCoroutine(DelayAction(0.01f, () =>
        {
            ContentGame.GetComponent<ContentSizeFitter>().enabled = true;
            CreateHouses(isUnlockNew);
        }));
    }

    public void CreateHouses(bool isUnlockNew)
    {
        int iBuiding = 0;
        int iBuidigData = 0;

        foreach (Buiding buiding in buidings)
        {
            iBuidigData = 0;
            foreach (BuidingData buidingData in buiding.buidingDatas)
            {
                // Each saved instance goes under the slot its Position names; House.UpdateData
                // then adds its rate to lastCoinEarn, so the sum is ready for the offline payout
                // below.
                GameObject houseTemp = Instantiate(House, pointers[(int)buidingData.Position.x, (int)buidingData.Position.y].transform, false);

                houseTemp.GetComponent<House>().UpdateData(iBuiding, iBuidigData);
                iBuidigData++;
            }
            iBuiding++;
        }

        // Both modes are turned off after placement, so slots start neither draggable nor in
        // construction mode.
        EnableMove(false);
        EnableContruct(false, -1);

        if (GameManager.Instance.lastTimeEarn > 0 && GameManager.Instance.lastCoinEarn > 0 && !isUnlockNew)
        {
            // Offline pay is away time × summed rate × 0.14 × manager coefficient, capped at
            // 100,000,000: 600 × 50 = 30,000, and × 0.14 gives 4,200 with a coefficient of 1.
            ulong earn = (ulong)((ulong)(GameManager.Instance.lastTimeEarn * (long)GameManager.Instance.lastCoinEarn) * 0.14f * ManagersController.Instance.GetRevenueCoefficient(false));

            if (earn > 0)
            {
                if (earn > 100000000)
                {
                    earn = 100000000;
                }
                DialogController.Instance.OpenDialog("离线收益", earn.ToString());
                SoundController.Instance.PlayFX("wereaway");
            }
            // Cleared so the same earnings are not offered again.
            GameManager.Instance.lastCoinEarn = 0;
        }
    }

    /// <summary>
    /// Creates a new instance at the chosen slot with level -1 and saves it before UpdateData(-1),
    /// which binds the House to this newest instance and starts its construction countdown.
    /// </summary>
    public void CreateHouses(Vector2 vector)
    {
        GameObject houseTemp = Instantiate(House, pointers[(int)vector.x, (int)vector.y].transform, false);

        BuidingData temp = new BuidingData();
        temp.CurrentLevel = -1;
        temp.Position = vector;
        buidings[houseToBuidingIndex].buidingDatas.Add(temp);
        SaveData();

        houseTemp.GetComponent<House>().UpdateData(houseToBuidingIndex, -1);

        // Only the menu row of the building type just built is refreshed.
        itemHouses[houseToBuidingIndex].UpdateData(houseToBuidingIndex);

        //Achievements
        Achievements.Instance.UpdateAchievement(AchievesAction.BuildEstate, 1);
    }

    public void RefreshHouse(Vector2 vector)
    {
        Transform temp = pointers[(int)vector.x, (int)vector.y].transform;
        if (temp.childCount > 0)
        {
            // Only the slot's first child is checked; UpdateData(-1) keeps the house's building
            // index and binds it to that building's newest instance.
            House house = temp.GetChild(0).GetComponent<House>();
            if (house)
            {
                house.UpdateData(-1);
            }
        }
    }

    /// <summary>
    /// Menu GameObject
    /// </summary>
    List<ItemHouse> itemHouses;
    public GameObject itemHouse;

    public void CreateMenuHouses()
    {
        // On a rebuild, the previous row objects are destroyed; the first call only creates the
        // list.
        if (itemHouses != null)
        {
            foreach (ItemHouse temp in itemHouses)
            {
                if (temp.gameObject)
                {
                    Destroy(temp.gameObject);
                }
            }
        }
        else
        {
            itemHouses = new List<ItemHouse>();
        }

        // The template stays hidden and each building gets an active clone beside it, so row i
        // matches buidings[i].
        itemHouse.SetActive(false);

        int iBuiding = 0;
        foreach (Buiding buiding in buidings)
        {
            GameObject houseTemp = Instantiate(itemHouse, itemHouse.transform.parent, false);
            ItemHouse temp = houseTemp.GetComponent<ItemHouse>();
            temp.UpdateData(iBuiding);
            houseTemp.SetActive(true);

            itemHouses.Add(temp);
            iBuiding++;
        }
    }

    public void RefreshMenuHouse()
    {
        // Does nothing until CreateMenuHouses has filled the list.
        if (itemHouses == null || itemHouses.Count == 0)
            return;

        for (int i = 0; i < itemHouses.Count; i++)
        {
            itemHouses[i].UpdateData(i);
        }
    }

    IEnumerator DelayAction(float time, Action action)
    {
        yield return new WaitForSeconds(time);
        if (action != null)
        {
            action();
        }
    }

    #region LastTime
    float lastTimeFocus;
    bool isFirst = true;
    /// <summary>
    /// Offline earnings are checked again when focus returns, except on the first focus event after
    /// launch, and not again within 5 minutes of the last check.
    /// </summary>
    private void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            if (!isFirst && Time.time - lastTimeFocus < 300f)//5 Minutes
            {
                return;
            }
            // lastTimeFocus changes only when a check goes ahead, so the five minutes run from the
            // last check.
            lastTimeFocus = Time.time;

            if (!isFirst)
            {
                // The new away time is fetched first and read 0.5 s later; this path applies no
                // cap to the amount.
                GameManager.Instance.GetLastTimeEarn();

                StartCoroutine(DelayAction(.5f, () =>
                {
                    if (GameManager.Instance.lastTimeEarn > 0 && GameManager.Instance.lastCoinEarn > 0)
                    {
                        ulong earn = (ulong)((ulong)(GameManager.Instance.lastTimeEarn * (long)GameManager.Instance.lastCoinEarn) * 0.14f * ManagersController.Instance.GetRevenueCoefficient(false));

                        if (earn > 0)
                        {
                            DialogController.Instance.OpenDialog("离线收益", earn.ToString());
                            SoundController.Instance.PlayFX("wereaway");
                        }
                        GameManager.Instance.lastCoinEarn = 0;
                    }
                }));
            }
            else
            {
                // The first focus event after launch only clears the flag; the launch payout comes
                // from CreateHouses instead.
                isFirst = false;
            }
        }
    }
    #endregion
}
