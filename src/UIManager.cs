/*
 * Acts as the panel router. At startup it maps each panel GameObject to a type through its name
 * and opens the title screen. It also starts the background music and sets up the SDK. Open and
 * Close toggle the panel registered for a type. Escape quits the app.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using TJ;

public class UIManager : MonoBehaviour
{
    public static UIManager instance;
    public Dictionary<Type, GameObject> dic = new Dictionary<Type, GameObject>();
    public List<GameObject> panels;
    void Awake()
    {
        // Registration has to finish before Open<Title>, because Open looks the panel up in the
        // dictionary.
        RegisterPanels();
        instance = this;
        Open<Title>();
        Input.multiTouchEnabled = false;
        SoundManager.instance.PlaySoundBG();
        TJSDKBase.Instance.Setup();
        Debug.Log(TJ.DevKit.TJDK.GO);
    }

    public void UnlockAll()
    {
        GameManager.instance.UnlockLevel = true;
    }

    public void RegisterPanels()
    {
        for(int i=0;i<panels.Count;i++)
        {
            // Each panel's GameObject name must exactly match its class name, for example "Title",
            // for Type.GetType to resolve it. Two panels with the same name make Dictionary.Add
            // throw.
            dic.Add(Type.GetType(panels[i].name), panels[i]);
        }
    }

    public void Open<T>() where T : UISingleton<T>
    {
        // Opening a type that was never registered throws KeyNotFoundException.
        dic[typeof(T)].SetActive(true);
    }

    public void Close<T>() where T : UISingleton<T>
    {
        dic[typeof(T)].SetActive(false);
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            TJApp.Quit();
        }
    }
}
