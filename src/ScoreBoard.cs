/*
 * Holds one game's counters and forwards fixed updates to registered children while unlocked. init
 * must run before any update or enable, since it creates the list; enable and disable set locked
 * and pass the call on. Every move raises the undo counter, and undo becomes available once it
 * reaches undo_mark.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScoreBoard : IScoreBoardData, GameKit.IUpdate
{
	public int score { get; set; }
	public int move { get; set; }
	public float power { get; set; }
	public int skip { get; set; }

	public float timer { get; set; }

	public bool undo { get; set; }
	public int undo_counter { get; set; }
	public int undo_mark { get; set; }

	public int sub_counter { get; set; }
	public int super_sub_counter { get; set; }

	public int combo { get; set; }

	public int last_added_score { get; set; }
	public float last_added_power { get; set; }

	public List<GameKit.IUpdate> updates { get; set; }
	public bool locked { get; set; }



	public void init()
	{

		updates = new List<GameKit.IUpdate>();

		enable();

	}



	/// <summary>
	/// Restores from saved data.
	/// </summary>
	public void reset(IScoreBoardData source)
	{
		score = source.score;
		move = source.move;
		power = source.power;
		skip = source.skip;
		
		timer = source.timer;
		
		undo = source.undo;
		undo_counter = source.undo_counter;
		undo_mark = source.undo_mark;

        sub_counter = source.sub_counter;
        super_sub_counter = source.super_sub_counter;

        combo = source.combo;

        last_added_score = source.last_added_score;
		last_added_power = source.last_added_power;
	}


	public void reset()
	{

		score = 0;
		move = 0;
		power = 0;
		// Four skips only when the skip privilege is owned, otherwise none.
		skip = GameGlobalData.Get().privilege.possess_skip_slider ? 4 : 0;

		timer = 0;

		undo = false;
		undo_counter = 0;

		sub_counter = 0;
		super_sub_counter = 0;

		combo = 0;

		// Undo first becomes available after 38 counted moves.
		undo_mark = 38;

		last_added_score = 0;
		
		last_added_power = 0;

	}

	
	public void update(float dt)
	{
		
		if( locked == true )
		{
			return;
		}

		
	}


	public void fixedUpdate(float dt)
	{
		
		if( locked == true )
		{
			return;
		}


		timer += dt;


		for(int i = 0; i < updates.Count; i ++)
		{
			updates[i].fixedUpdate(dt);
		}
		
		
	}



	
	public void enable()
	{
		
		locked = false;


		for(int i = 0; i < updates.Count; i ++)
		{
			updates[i].enable();
		}
		


	}
	
	
	public void disable()
	{
		
		locked = true;

		
		for(int i = 0; i < updates.Count; i ++)
		{
			updates[i].disable();
		}
		
	}




	public void add(int number)
	{
		score += number;
	}


	public void undoCounter(int count)
	{

		undo_counter += count;

		// undo stays true until undoMove clears it.
		if( undo_counter >= undo_mark)
		{
			undo = true;
		}
	}


	public void moving()
	{
		move ++;
		sub_counter ++;
		super_sub_counter ++;

		undoCounter (1);
	}



	public void undoMove()
	{
		undo = false;
		undo_counter = 0;
		

		undo_mark --;
		// Each undo lowers the threshold by one, down to 26: starting from 38, the twelfth undo
		// reaches 26 and later undos keep it there.
		undo_mark = undo_mark <= 26 ? 26 : undo_mark;



		// Moves and sub counters step back by one, while undo_counter restarts at 0.
		move --;
		sub_counter --;
		super_sub_counter --;

	}

}
