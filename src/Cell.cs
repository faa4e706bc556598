/*
 * Base grid cell holding its grid coordinates, size, world position and GameObject, with empty
 * virtual init, destroy and draw hooks that HexCell overrides to build and animate its visuals.
 */
using UnityEngine;
using GameKit;
using UnityEngine.UI;

public class Cell : ICell, IObject, IPosition
{
    public float width
    {
        get;
        set;
    }

    public float height
    {
        get;
        set;
    }

    public int x
    {
        get;
        set;
    }

    public int y
    {
        get;
        set;
    }

    public Rect rect;

    public Vector2 position
    {
        get;
        set;
    }

    public GameObject obj
    {
        get;
        set;
    }

    public virtual void init()
    {
    }

    public virtual void destroy()
    {
    }

    public virtual void draw()
    {
    }
}
