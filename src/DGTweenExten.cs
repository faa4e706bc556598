/*
 * Extension helpers for DOTween: PushIn appends a tweener to a list, and Kill stops every non-null
 * tweener in a list, then empties it.
 */
using System.Collections.Generic;
using DG.Tweening;

public static class DGTweenExten
{
    public static void PushIn(this Tweener tweener, ref List<Tweener> list)
    {
        list.Add(tweener);
    }
    public static void Kill(this List<Tweener> list)
    {
        for (int i = 0, imax = list.Count; i < imax; i++)
        {
            if (list[i] != null)
                TweenExtensions.Kill(list[i]);
        }
        list.Clear();
    }
}
