/*
 * Base class for panels. It offers a lazily found or created static instance and plays a fade-in
 * cover each time a panel is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UISingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T _instance;
    private Canvas canvas;
    public static T instance
    {
        get
        {
            // The instance is looked up among scene objects first. Only if none is found is a new
            // GameObject created with the component added.
            if (_instance == null)
            {
                if (FindObjectOfType(typeof(T)))
                {
                    _instance = FindObjectOfType(typeof(T)) as T;
                }
                else
                {
                    GameObject obj = new GameObject();
                    _instance = obj.AddComponent<T>();
                }
            }
            return _instance;
        }
    }

    protected virtual void Awake()
    {
        // The root canvas is cached in Awake, so UseMask can rely on it by the time OnEnable runs.
        canvas = transform.root.gameObject.GetComponent<Canvas>();
    }

    protected virtual void Start()
    {

    }

    /// <summary>
    /// Subclasses that override this method must call base.OnEnable, as Level and Title do, or the
    /// fade cover will not appear.
    /// </summary>
    protected virtual void OnEnable()
    {
        UseMask();
    }

    protected virtual void OnDisable()
    {

    }

    private void UseMask()
    {
        // A black image covering twice the screen size is placed on top of the canvas. It fades to
        // transparent over 1s with an InQuint ease and is then destroyed, so the newly opened
        // panel appears out of black.
        GameObject go = new GameObject("UIMask", typeof(Image));
        go.GetComponent<Image>().color = Color.black;
        go.transform.SetParent(canvas.transform);
        go.transform.SetAsLastSibling();
        go.transform.localPosition = Vector3.zero;
        go.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height) * 2;
        go.GetComponent<Image>().DOColor(new Color(1, 1, 1, 0), 1).SetEase(Ease.InQuint).OnComplete(() =>
        {
            Destroy(go);
        });
    }
}
