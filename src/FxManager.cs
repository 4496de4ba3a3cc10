/*
 * Keeps a table of effect objects, keyed by label, that are loaded from the "Effects/" resource
 * folder, and destroys each one when its duration runs out or its object is gone. Update checks
 * the table every frame. The class also switches fog and the camera's motion blur, screen overlay
 * and bloom. Init must run before those camera toggles, because the components are only fetched
 * there. A duration of zero keeps an effect until it is removed.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class FxManager : Singleton<FxManager>
{
    public class FxInfo
    {
        public string label;
        public string path;
        public GameObject target;
        public float duration;
        public float startTime;
    }

    Dictionary<string, FxInfo> manageList = new Dictionary<string, FxInfo>();

    BattleCameraController camControll;
    MotionBlur motionBlur;
    ScreenOverlay screenOverlay;
    BloomAndLensFlares bloom;

    int autoIndex = 0;
    FxType fxFlag;

    /// <summary>
    /// Returns the current counter and then increments it, so successive calls give 0, 1, 2 and so
    /// on.
    /// </summary>
    public int GetIndex() { return autoIndex++; }
    public void Init(BattleCameraController cam)
    {
        camControll = cam;
        motionBlur = cam.GetComponent<MotionBlur>();
        screenOverlay = cam.GetComponent<ScreenOverlay>();
        bloom = cam.GetComponent<BloomAndLensFlares>();
    }

    /// <summary>
    /// FX 생성
    /// </summary>
    /// <param name="duration">0 = 무한</param>
    public GameObject CreateFX(GameObject parent, string label, string path, float duration = 0)
    {
        // The other overload has already registered the object; if it returned null, the transform
        // reset is skipped and null is returned.
        GameObject go = CreateFX(label, path, duration);
        if (Util.AssertIf(go != null, string.Empty))
        {
            go.transform.parent = parent.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localEulerAngles = Vector3.zero;
            go.transform.localScale = Vector3.one;
        }
        return go;
    }

    /// <summary>
    /// FX 생성
    /// </summary>
    public GameObject CreateFX(string label, string path, float duration = 0)
    {
        // Clearing the label first destroys any effect it held and keeps the later Add from
        // throwing on a duplicate key.
        RemoveFX(label);

        Object obj = Resource.Data.Load("Effects/" + path);
        if (Util.AssertIf(obj != null, "Effects/" + path))
        {
            FxInfo fxInfo = new FxInfo();
            fxInfo.path = path;
            fxInfo.label = label;
            fxInfo.duration = duration;
            fxInfo.startTime = Time.time;
            fxInfo.target = GameObject.Instantiate(obj) as GameObject;
            if (Util.AssertIf(fxInfo.target != null, string.Empty))
            {
                manageList.Add(label, fxInfo);
                return fxInfo.target;
            }
        }
        return null;
    }

    public GameObject FindFX(string label)
    {
        if (manageList.ContainsKey(label))
        {
            if (manageList[label].target != null)
            {
                return manageList[label].target;
            }
            else manageList.Remove(label);
        }
        return null;
    }

    public void SetDuration(string label, float duration)
    {
        if (manageList.ContainsKey(label))
            manageList[label].duration = duration;
    }

    public void RemoveFX(string label)
    {
        if (manageList.ContainsKey(label))
        {
            if (manageList[label].target != null)
                NGUITools.Destroy(manageList[label].target);

            manageList.Remove(label);
        }
    }

    public void RemoveSameFX(string label)
    {
        // Keys are collected first because RemoveFX changes the dictionary, which would break
        // enumeration of Keys.
        List<string> removeList = new List<string>();

        foreach (string key in manageList.Keys)
        {
            // This is a substring match, so the label "Hit" also removes keys such as "BigHit_1".
            if (key.Contains(label) == false) continue;
            removeList.Add(key);
        }

        for (int i = 0; i < removeList.Count; ++i)
        {
            RemoveFX(removeList[i]);
        }
    }

    public void SetFogInDungeon(bool isEnable)
    {
        RenderSettings.fog = isEnable;
        if (isEnable)
        {
            RenderSettings.fogColor = Util.GetColor(40, 41, 44);
            RenderSettings.fogMode = FogMode.Linear;
            RenderSettings.fogDensity = 1f;
            RenderSettings.fogStartDistance = 400;
            RenderSettings.fogEndDistance = 500;
        }
    }

    public void EnableBlur(bool isEnable)
    {
        motionBlur.enabled = isEnable;
    }

    public void EnableScreenOverlay(bool isEnable)
    {
        screenOverlay.enabled = isEnable;
    }

    public bool IsEnableScreenOverlay()
    {
        return screenOverlay.enabled;
    }

    public void EnableBloom(bool isEnable)
    {
        {
            // Bloom follows isEnable only while the battle FX option is on, and is forced off when
            // that option is off. When IsState is false, bloom is left unchanged.
            if (Singleton<Appmanager>.IsState == true && Singleton<Appmanager>.Instance.m_gameOption.m_isBattleFX == true)
                bloom.enabled = isEnable;
            else if (Singleton<Appmanager>.IsState == true && Singleton<Appmanager>.Instance.m_gameOption.m_isBattleFX == false)
                bloom.enabled = false;
        }
    }

    public bool IsEnableBloom()
    {
        return bloom.enabled;
    }

    public void Update()
    {
        // ToList takes a snapshot, because RemoveFX removes entries while the loop runs.
        foreach (FxInfo info in manageList.Values.ToList())
        {
            if (info.target == null)
            {
                RemoveFX(info.label);
                continue;
            }

            if (info.duration == 0)
                continue;

            // For example, with startTime 10 and duration 2, the effect is removed on the first
            // frame where Time.time is greater than 12.
            if (Time.time - info.startTime > info.duration)
                RemoveFX(info.label);
        }
    }

    public void Awake()
    {
        // The table survives scene loads. Effect objects destroyed by a scene change compare equal
        // to null and are purged in Update.
        DontDestroyOnLoad(this);
    }

    public void SetFxFlag()
    {
        // Overwrites every other flag, leaving only CameraShake set.
        fxFlag = FxType.CameraShake;
    }

    public bool GetFxEnabled(FxType fxType)
    {
        // True only when every bit of fxType is set in fxFlag.
        return (fxFlag & fxType) == fxType;
    }
}
