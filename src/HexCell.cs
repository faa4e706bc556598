/*
 * Represents one hexagon on the board. It instantiates the HexCell prefab at its position and owns
 * an optional main color node, an optional smaller sub color node and a head marker, all animated
 * with DOTween. reset clears the cell back to Empty, and reset(HexCellData) rebuilds it from saved
 * state. subToMain promotes the sub node to the main color, and draw fades the background
 * according to type_tag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameKit;
using DG.Tweening;

public class HexCell : Cell
{
    public SpriteRenderer bg;

    public GameObject color_node;

    public GameObject head;

	public SpriteRenderer head_sprite;

    public TypeTag type_tag;

    public ColorTag color_tag;

    public bool has_sub;
    
    /// <summary>
    /// Values outside the four cases fall to default and return Color.clear.
    /// </summary>
    public static Color GetColorWithTag(ColorTag tag)
    {
        Color color = Color.clear;

        switch (tag)
        {
            case ColorTag.Red:
                color = ColorExten.Red();
                break;
            case ColorTag.Blue:
                color = ColorExten.Blue();
                break;
            case ColorTag.Green:
                color = ColorExten.Green();
                break;
            case ColorTag.Yellow:
                color = ColorExten.Yellow();
                break;
            default:
                break;
        }

        return color;
    }

    public enum ColorTag
    {
        Red,
        Blue,
        Green,
        Yellow
    }

    public enum TypeTag
    {
        None,
        Empty,
        Color
    }

    public bool is_head;

    public bool is_last_head;

    public GameObject sub_color_node;

    public ColorTag sub_color_tag;

    public List<Tweener> anims;

    //for caculation(solved)
    public bool match_locked;

    public HexCell()
    {
    }

    public override void init()
    {
        base.init();

        anims = new List<Tweener>();

        // position must already be set, since the prefab is placed there right after it is
        // instanced; HexGrid sets it before calling init.
        this.obj =  UnityExten.Instance(AssetsMgr.Get().cache.getObject("gameplay/object/HexCell"));

        this.obj.transform.position = this.position;
        bg = this.obj.transform.Find("bg").GetComponent<SpriteRenderer>();

        this.head = this.obj.transform.Find("head").gameObject;
        this.head_sprite = head.GetComponent<SpriteRenderer> ();
     
        this.type_tag = TypeTag.Empty;
        this.is_head = false;
        this.is_last_head = false;
        this.has_sub = false;
        this.match_locked = false;
        UnityExten.UnActively(this.head);
        this.colour();
    }

    public override void destroy()
    {
        DGTweenExten.Kill(anims);
		DOTween.Kill(head_sprite);
        UnityExten.Destroy(this.obj);
    }

    public void reset(HexCellData data)
    {
        // Clearing first removes earlier nodes and stops old tweens before the saved state is
        // applied.
        this.reset();

        type_tag = data.type_tag;
        color_tag = data.color_tag;
        is_head = data.is_head;
        is_last_head = data.is_last_head;
        has_sub = data.has_sub;
        sub_color_tag = data.sub_color_tag;

        if (type_tag == HexCell.TypeTag.Color)
        {
            Transform node = UnityExten.Instance(AssetsMgr.Get().cache.getObject("gameplay/object/HexNode")).transform;

            node.position = obj.transform.position;

            node.GetComponent<SpriteRenderer>().color = GetColorWithTag(color_tag);
            node.localScale = Vector3.zero;

            // Each color node grows from zero scale over a random 0.6 to 1.2 seconds with an
            // OutBack ease. The tween is kept in anims so the next reset or destroy can kill it.
            var seq = node.DOScale(1f, UnityEngine.Random.Range(0.6f, 1.2f));
            seq.SetEase(Ease.OutBack);

            DGTweenExten.PushIn (seq, ref anims);

            // preSetNode records the node as color_node, and setNode parents it under the cell at
            // local origin with no rotation.
            preSetNode(node.gameObject);
            setNode(node.gameObject);
        }

        if (has_sub)
        {
            addSub(sub_color_tag);
        }
    }

    public void reset()
    {
        DGTweenExten.Kill(anims);
        
        this.type_tag = TypeTag.Empty;
        UnityExten.UnActively(this.head);

        this.bg.enabled = true;

        this.is_head = false;
        this.has_sub = false;
        this.match_locked = false;
        this.is_last_head = false;
        this.bg.DOKill();
        // The background restarts from alpha 0 and fades over a random 0.5 to 1.4 seconds to 0.1,
        // the same resting alpha that draw uses for cells without color.
        bg.setAlpha (0);
        DG.Tweening.ShortcutExtensions43.DOFade(bg, 0.1f, UnityEngine.Random.Range(0.5f,1.4f));

        // Removes the main and sub color objects so the cell shows only its background.
        if (this.color_node != null)
        {
            UnityExten.Destroy(this.color_node);
        }

        if (this.sub_color_node != null)
        {
            UnityExten.Destroy(this.sub_color_node);
        }
    }

    public bool isEmpty()
    {
        return this.type_tag == TypeTag.Empty;
    }

    /// <summary>
    /// Spawns a HexNode as a child, offset_y above the local origin, which scales to 0.35 and turns
    /// 180 degrees over 0.45 seconds. Its sortingOrder of 3 is higher than the 1 that subToMain
    /// gives a promoted node.
    /// </summary>
    public void addSub(ColorTag color,float offset_y = 0f)
    {
        this.has_sub = true;
        this.sub_color_tag = color;

        sub_color_node = UnityExten.Instance(AssetsMgr.Get().cache.getObject("gameplay/object/HexNode"));
		DOTween.Kill (sub_color_node.transform);
        UnityExten.AddChild(this.obj, sub_color_node);
        Vector3 position = new Vector3(0, offset_y, 0);
        sub_color_node.transform.localPosition = position;

        sub_color_node.transform.localScale = Vector3.zero;

        sub_color_node.transform.DOScale(0.35f, 0.45f);
        sub_color_node.transform.DORotate(new Vector3(0, 0, 180), 0.45f);

        sub_color_node.GetComponent<SpriteRenderer>().color = GetColorWithTag(color);
        sub_color_node.GetComponent<SpriteRenderer>().sortingOrder = 3;
    }

    public void subToMain()
    {
		// Requires an existing sub node. Its running grow tween is killed so that the scale and
		// rotate tweens below take over from wherever it stopped.
		DOTween.Kill(sub_color_node.transform);

        sub_color_node.transform.localPosition = Vector3.zero;

        sub_color_node.GetComponent<SpriteRenderer>().sortingOrder = 1;

        sub_color_node.transform.DOScale(1f, 0.5f);
        sub_color_node.transform.DORotate(Vector3.zero, 0.5f);

        // The sub object becomes color_node without being reparented, because addSub already made
        // it a child of the cell.
        preSetNode(sub_color_node);

        this.type_tag = TypeTag.Color;
        this.color_tag = sub_color_tag;

        sub_color_node = null;
        this.has_sub = false;

        draw();
    }

    public void removeSub()
    {
        if (this.sub_color_node != null)
        {
            UnityExten.Destroy(this.sub_color_node);
        }
        sub_color_node = null;
        this.has_sub = false;
    }

    public override void draw()
    {
        // Color cells fade the background to fully transparent in 0.35 seconds, and all others
        // fade it to 0.1 in 0.30 seconds. DOKill first stops any earlier fade from competing with
        // the new one.
        if (this.type_tag == TypeTag.Color)
        {
            bg.DOKill();
            DG.Tweening.ShortcutExtensions43.DOFade(bg, 0f, 0.35f);
        }
        else
        {
            bg.DOKill();
            DG.Tweening.ShortcutExtensions43.DOFade(bg, 0.1f, 0.30f);
        }
    }

	//主题配色
    public void colour()
    {
        // Sets the full background color for the current theme; HexGrid calls this before reset so
        // that reset's alpha zeroing and fade apply on top of it.
        if (GameGlobalData.Get().setting.is_night_mode)
        {
            bg.color = ColorExten.Night.HexCell();
        }
        else
        {
            bg.color = ColorExten.Day.HexCell();
        }
    }

	//cross snake
    public void hideMark(bool anim,float alpha = 0f)
    {
        // Shows the head at 0.3 scale in black with the given alpha, either animated over 0.4
        // seconds or set at once.
        UnityExten.Actively(this.head);
        if(anim)
        {
			head.transform.DOKill ();
			head.transform.DOScale(new Vector3(0.3f, 0.3f, 0.3f), 0.40f);
			head_sprite.DOColor(new Color(0, 0, 0, alpha), 0.40f);
        }
        else
        {
            head.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
            head_sprite.color = new Color(0, 0, 0, alpha);
        }
    }

    //snake head
    public void showMark(bool anim = false)
    {
        // The animated path first snaps to zero scale and a clear color, so the marker grows from
        // nothing to 0.4 scale and white.
        UnityExten.Actively(this.head);
        if (anim)
        {
			head.transform.DOKill ();
			head.transform.localScale = new Vector3 (0, 0, 0);
			head_sprite.color = Color.clear;
			head.transform.DOScale (new Vector3 (0.4f, 0.4f, 0.4f), 0.45f);

			head_sprite.DOColor (Color.white, 0.40f);
        }
        else
        {
            head.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
            head_sprite.color = Color.white;
        }
    }

    public void preSetNode(GameObject node)
    {
        color_node = node;
    }

    public void setNode(GameObject node)
    {
        if (node == null)
        {
            return;
        }

        UnityExten.AddChild(this.obj, node);
        node.transform.rotation = Quaternion.identity;
        node.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Two cells match when their type and color tags are equal; sub nodes, head flags and
    /// coordinates are ignored, and searchMatch floods on this rule.
    /// </summary>
    public bool compare(HexCell other)
    {
        if(other.type_tag == this.type_tag && other.color_tag == this.color_tag)
        {
            return true;
        }

        return false;
    }

    public HexCell clone()
    {
        // The copy gets its own prefab instance and color node at the same world position, but it
        // is not parented under the grid and gets no sub node or head state.
        HexCell other = new HexCell();
        other.init();

        other.color_tag = this.color_tag;
        other.type_tag = this.type_tag;
        
        other.obj.transform.position = obj.transform.position;
  
        if (this.type_tag == TypeTag.Color)
        {
            GameObject node = UnityExten.Instance(AssetsMgr.Get().cache.getObject("gameplay/object/HexNode"));
            SpriteRenderer render = node.GetComponent<SpriteRenderer>();
            render.color = GetColorWithTag(color_tag);
            other.preSetNode(node);
            other.setNode(node);
        }

        other.draw();

        return other;
    }
}
