/*
 * Keeps the snake's head on the hex grid and the queue of upcoming colours, mirroring that queue
 * on the gameplay colour strip. bindController must come before any colour call, and init before
 * reset or any pick. Each new head takes the first queued colour, and a fresh colour from the pool
 * is appended and pushed to the strip, so the queue keeps its length.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using GameKit;

public class HexSnake
{
	public HexGrid grid;
	public HexCell head;
	public HexCell last_head;

	public GameplayViewController controller;

	public List<HexCell.ColorTag> color_pool;
	public List<HexCell.ColorTag> color_prepare;
	public HexCell.ColorTag last_color;

	public void init()
	{
		color_pool = new List<HexCell.ColorTag>();
		
		// Fills the pool with every ColorTag value, one entry per enum name.
		string[] color_names = System.Enum.GetNames(typeof(HexCell.ColorTag));
		
		for(int i = 0; i < color_names.Length; i ++){

			color_pool.Add((HexCell.ColorTag)System.Enum.Parse(typeof(HexCell.ColorTag), color_names[i]));

		}

		color_prepare = new List<HexCell.ColorTag>();

	}

	/// <summary>
	/// Scans every cell for the head and last-head flags, redraws those cells and sets their marks,
	/// then empties the queue. If no cell is flagged, head and last_head keep their old values.
	/// </summary>
	public void reset()
	{
		for(int i = 0; i < grid.row; i ++)
		{
			for( int j = 0; j < grid.column; j ++)
			{

				HexCell cell = grid.nodes[i, j];

				if( cell.is_head == true )
				{
					head = cell;
					head.draw();
					head.showMark(true);
				}

				if( cell.is_last_head == true )
				{
					last_head = cell;
					last_head.draw();
					last_head.hideMark(true, 0.3f);
				}

			}
		}

		color_prepare.Clear();
	}



	public void bindController(GameplayViewController controller)
	{

		this.controller = controller;

	}


	public void prepareColor(HexSnakePlayData datas)
	{

		// The saved last colour is pushed first, so once the saved queue follows it, the strip
		// holds it as the oldest node behind the queue.
		last_color = datas.last_color;
		controller.pushColor(HexCell.GetColorWithTag(datas.last_color));


		for(int i = 0; i < datas.color_prepare.Length; i ++){
			
			color_prepare.Add(datas.color_prepare[i]);
			controller.pushColor(HexCell.GetColorWithTag(datas.color_prepare[i]));
			
		}


	}


	public void prepareColor()
	{

		for(int i = 0; i < 3; i ++){

			HexCell.ColorTag tag = color_pool.Pick();

			color_prepare.Add(tag);
			controller.pushColor(HexCell.GetColorWithTag(tag));

		}

	}



	public void undoColor()
	{

		HexCell.ColorTag[] tmp_color_prepare = color_prepare.ToArray();

		color_prepare.Clear();


		// Rolls the queue back one step: last_color goes to the front and the newest entry is
		// dropped, so last A with queue [B, C, D] becomes [A, B, C]. last_color itself is not
		// changed.
		color_prepare.Add(last_color);

		for(int i = 0; i < tmp_color_prepare.Length - 1; i ++)
		{
			color_prepare.Add(tmp_color_prepare[i]);
		}

	}


	public void nextColor()
	{

		color_prepare.PickUp(0);
		
		
		HexCell.ColorTag tag = color_pool.Pick();

		color_prepare.Add(tag);
		
		controller.pushColor(HexCell.GetColorWithTag(tag));
		
	}


	/// <summary>
	/// Takes the head back to node: the current head's cell is emptied and node is the head again,
	/// with no undo target left.
	/// </summary>
	public void undoHead(HexCell node)
	{
		head.reset();

		head = node;
		head.is_head = true;
		head.is_last_head = false;
		head.showMark(true);
		head.draw();

		last_head = null;
	}


	public void setLastHeadNull()
	{
		if( last_head != null)
		{
			last_head.hideMark(true, 0);
			last_head.is_last_head = false;
			last_head = null;
		}
		
	}



	public void createHead(HexCell cell)
	{

		head = cell;
		
		head.is_head = true;

		Transform head_node = GameKit.AssetsMgr.Get().cache.getObject("gameplay/object/HexNode").Instance().transform;


		cell.type_tag = HexCell.TypeTag.Color;
		// Takes the front of the queue as the head's colour and keeps it in last_color for undo.
		last_color = color_prepare.PickUp(0);
		cell.color_tag = last_color;
		head_node.position = cell.obj.transform.position;
		head_node.GetComponent<SpriteRenderer>().color = HexCell.GetColorWithTag(cell.color_tag);


		cell.preSetNode(head_node.gameObject);
		cell.setNode(head_node.gameObject);
		cell.showMark(true);


		HexCell.ColorTag tag = color_pool.Pick();
		
		color_prepare.Add(tag);
		controller.pushColor(HexCell.GetColorWithTag(tag));


		head.draw();

	}


	public void createNewHead(HexCell cell, bool can_undo = false)
	{

		cell.type_tag = HexCell.TypeTag.Color;
		last_color = color_prepare.PickUp(0);
		cell.color_tag = last_color;

		if( cell.has_sub == true ) { cell.removeSub(); }

		HexCell old_head = head;
		HexCell new_head = cell;
		

		new_head.is_head = true;
		old_head.is_head = false;
		new_head.showMark(true);
		// When undo is allowed, the old head's mark fades after 0.3 s and it becomes last_head;
		// any earlier last_head loses its mark first, so at most one cell holds it.
		float delay = can_undo ? 0.3f : 0;
		old_head.hideMark(true, delay);

		if (can_undo == true) {

			if (last_head != null) {
				
				last_head.hideMark(true, 0);
				last_head.is_last_head = false;
				
			}

			last_head = old_head;
			last_head.is_last_head = true;

		}

		old_head.draw();
		new_head.draw();

		Transform tmp_head = GameKit.AssetsMgr.Get().cache.getObject ("gameplay/object/HexNode").Instance().transform;
		tmp_head.position = old_head.obj.transform.position;


		// The new node flies from the old head to the new cell and becomes the cell's node only
		// when the move completes; every tween is pushed into new_head.anims.
		tmp_head.DOMove(grid.getNodePosition(new_head), 0.4f).SetEase(Ease.OutBack).OnComplete(() => {
			new_head.setNode(tmp_head.gameObject);
		}).PushIn(ref new_head.anims);


		tmp_head.DOScaleX(1.1f, 0.1f).SetDelay(0.18f).PushIn(ref new_head.anims);
		tmp_head.DOScaleX(1.00f, 0.1f).SetDelay(0.28f).SetEase(Ease.OutBack).PushIn(ref new_head.anims);


		tmp_head.DOScaleY(0.95f, 0.1f).SetDelay(0.18f).PushIn(ref new_head.anims);
		tmp_head.DOScaleY(1.00f, 0.1f).SetDelay(0.28f).SetEase(Ease.OutBack).PushIn(ref new_head.anims);


		tmp_head.GetComponent<SpriteRenderer>().color = Color.clear;
		tmp_head.GetComponent<SpriteRenderer>().DOColor(HexCell.GetColorWithTag(new_head.color_tag), 0.34f).PushIn(ref new_head.anims);

		new_head.preSetNode(tmp_head.gameObject);


		Vector3 direction = new_head.position - old_head.position;
		// Nudges the whole grid a tenth of the step in the move direction for 0.2 s, then back to
		// its rest position.
		Vector3 offset = grid.position + direction * 0.1f;


		grid.obj.transform.DOKill();
		grid.obj.transform.DOMove(offset, 0.2f);

		grid.obj.transform.DOMove(grid.position, 0.25f).SetDelay(0.2f);



		head = cell;
		
		HexCell.ColorTag tag = color_pool.Pick();
		
		color_prepare.Add(tag);
		controller.pushColor(HexCell.GetColorWithTag(tag));

	}



}
