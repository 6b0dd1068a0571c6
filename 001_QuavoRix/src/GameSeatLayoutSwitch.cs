/*
 * Keeps a seat object following its parent. When the object is reparented, it finds the layout
 * child whose name matches the new parent and toggles that layout after 0.1 s. Every frame it
 * moves 30% of the remaining way toward the parent's position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameSeatLayoutSwitch : MonoBehaviour
{
    public ChildToggler layoutsToggler;
    void OnTransformParentChanged()
    {
        if (layoutsToggler == null)
        {
            return;
        }
        if (transform.parent == null)
        {
            return;
        }

        for (int a = 0; a < layoutsToggler.transform.childCount; a++)
        {
            if (layoutsToggler.transform.GetChild(a).name.Equals(transform.parent.name))
            {
                // The break stops the loop, so the captured index a still holds the matching child
                // when the delayed action runs.
                new Delayed.Action(() =>
                {
                    layoutsToggler.ToggleAtIndex(a);
                },
                0.1f);
                break;
            }
        }
    }

    void OnEnable()
    {
        transform.localScale = Vector3.one;
    }
    void Update()
    {
        if (transform.parent == null)
        {
            return;
        }
        transform.position = Vector3.Lerp(transform.position, transform.parent.position, 0.3f);
    }

    IEnumerator Scale_c()
    {
        float t = 0;
        float tt = 0.3f;
        while (t < tt)
        {
            this.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, t / tt);
            yield return null;
            t += Time.deltaTime;
        }
        yield break;
    }
}
