/*
 * Generic grid container that fans per-frame calls out to its updates list. locked gates update
 * and fixedUpdate. enable and disable flip locked and also forward the call to every entry, so a
 * disabled grid stops ticking its children while telling each of them to disable.
 */
using System.Collections.Generic;
using GameKit;
using UnityEngine;

public class Grid : IGrid , IObject ,IUpdate
{
    public List<ICell> cells
    {
        get;
        set;
    }

    public Rect rect
    {
        get;
        set;
    }

    public Offset padding
    {
        get;
        set;
    }

    public Vector2 spacing
    {
        get;
        set;
    }

    public Pivot child_alignment
    {
        get;
        set;
    }

    public int constraint_count
    {
        get;
        set;
    }

    public List<IUpdate> updates
    {
        get;
        set;
    }

    public bool locked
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
        // The list exists only after init, so update, fixedUpdate, enable and disable must not run
        // before it; HexGrid calls base.init first for this reason.
        this.updates = new List<IUpdate>();
    }

    public virtual void destroy()
    {
    }

    public virtual void update(float dt)
    {
        if (locked)
        {
            return;
        }

        for (int i = 0; i < this.updates.Count; i++)
        {
            this.updates[i].update(dt);
        }

    }

    public virtual void fixedUpdate(float dt)
    {
        if (locked)
        {
            return;
        }

        for (int i = 0; i < this.updates.Count; i++)
        {
            this.updates[i].fixedUpdate(dt);
        }

    }

    public virtual void enable()
    {
        locked = false;
        for (int i = 0; i < this.updates.Count; i++)
        {
            this.updates[i].enable();
        }
    }

    public virtual void disable()
    {
        locked = true;
        for (int i = 0; i < this.updates.Count; i++)
        {
            this.updates[i].disable();
        }
    }
}
