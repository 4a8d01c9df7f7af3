/*
 * Shows a channel-specific splash image one second after start. Four seconds later it begins
 * loading the "Game" scene asynchronously with activation held back. Update turns the load's
 * progress into a 0 to 100 value and lets the scene activate once that value reaches 100.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class LoadingScene : MonoBehaviour
{
    public Image m_Heath;

    float curProgressValue;
    AsyncOperation operation;  //异步的场景

    bool IsLoad;

    void Start()
    {
        Invoke("SwitchHeath",1);
    }
    void SwitchHeath() {
        Debug.Log(SdkManager.Self.CurChannel);
        if (SdkManager.Self.CurChannel == "4399")
        {
            m_Heath.sprite = Resources.Load<Sprite>("Heath/heath4399");
        }
        else
        {
            m_Heath.sprite = Resources.Load<Sprite>("Heath/heath");
        }
        Invoke("SwitchToMainScene", 4);
    }
    void SwitchToMainScene()
    {
        StartCoroutine(AsyncLoading());
    }
    IEnumerator AsyncLoading()
    {
        operation = SceneManager.LoadSceneAsync("Game");
        IsLoad = true;
        operation.allowSceneActivation = false;   //异步的加载场景先不显示出来
        yield return operation;
    }
    void Update()
    {
        if (!IsLoad)
        {
            return;
        }
        // Unity holds progress at 0.9 while activation is off, so from 90 the value advances one
        // per frame instead; starting at 90 it takes ten frames to reach 100 and activate.
        if (curProgressValue >= 90 && curProgressValue < 100)
        {
            curProgressValue++;
        }
        else if (curProgressValue <= 90)
        {
            curProgressValue = Mathf.Ceil(operation.progress * 100);
        }        
        if (curProgressValue >= 100)
        {
            operation.allowSceneActivation = true;
        }
    }
}
