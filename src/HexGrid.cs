/*
 * Builds a row by column board of HexCell objects under one GameObject and computes each cell's
 * local position so that odd columns sit half a row higher. nodes is indexed [row, column], which
 * is [y, x], and saved cell data uses the same row-major order. searchMatch walks the six
 * neighbors of a cell recursively to collect a connected group of matching cells.
 */
using System.Collections.Generic;
using UnityEngine;
using GameKit;
using DG.Tweening;

public class HexGrid : Grid 
{
    /// <summary>
    /// 行(y轴)
    /// </summary>
    public int row;
    /// <summary>
    /// 列(x轴)
    /// </summary>
    public int column;

    /// <summary>
    /// 外径
    /// </summary>
    public float outer_radius;

    /// <summary>
    /// 内径
    /// </summary>
    public float inner_radius;

    /// <summary>
    /// 间距
    /// </summary>
    public float space;

    public HexCell[,] nodes;

    public Vector2 offset;

    public Vector3 position;

    public HexGrid()
    {
    }

    public override void init()
    {
        base.init();

        this.obj = new GameObject("HexGrid");

        // row and column must be set before init, because the array size is fixed here.
        this.nodes = new HexCell[row, column];

        for (int i = 0; i < row ; i++)
        {
            for (int j = 0; j < column ; j++)
            {
                //row + column
                HexCell cell = new HexCell();
                nodes[i, j] = cell;
                cell.x = j;
                cell.y = i;

                //计算出每个cell position
                float x = j * (outer_radius + inner_radius / 2 + space);
                // Columns step by outer_radius + inner_radius/2 + space, rows step by
                // 2*inner_radius + space, and odd columns add half a row step. Example with outer
                // 1, inner 0.8 and space 0.1: the cell at j=1, i=1 gets x = 1.5 and y = 1.7 + 0.85
                // = 2.55.
                float y = i * (inner_radius * 2 + space) + j % 2 * (inner_radius + space / 2);

                cell.position = new Vector2(x, y);
                cell.init();

                UnityExten.AddChild(this.obj, cell.obj);

            }
        }  
    }

    public void reset(HexCellData[] datas)
    {
        for (int i = 0; i < row; i++)
        {
            for (int j = 0; j < column; j++)
            {
                nodes[i, j].colour();
                // datas is row-major. With column 5, the cell at row 2, column 3 reads entry 13,
                // and the array needs at least row * column entries, as HexSnakePlayData.Create
                // produces.
                nodes[i, j].reset(datas[ i * column + j ]);
                nodes[i, j].draw();
            }
        }
    }

    public void colour()
    {
        for (int i = 0; i < row; i++)
        {
            for (int j = 0; j < column; j++)
            {
                nodes[i, j].colour();
            }
        }
    }

    public void reset()
    {
        for (int i = 0; i < row; i++)
        {
            for (int j = 0; j < column; j++)
            {
                nodes[i, j].colour();
                nodes[i, j].reset();
            }   
        }
    }

    public bool isEmpty(int x, int y)
    {

        // Takes x as the column and y as the row; coordinates outside the board count as not
        // empty.
        if(0 <= x && x < column && 0 <= y && y < row)
        {
            HexCell cell = this.nodes[y, x];
            if(cell.type_tag == HexCell.TypeTag.Empty)
            {
                return true;
            }
        }

        return false;
    }

    public void hide()
    {
        UnityExten.UnActively(this.obj);
    }

    public void show()
    {
        UnityExten.Actively(this.obj);
    }

    public void offsetMove(float x,float y)
    {
        // offset mirrors the grid object's world position so that getNodePosition can turn a
        // cell's local position into a world position.
        this.offset = new Vector2(x, y);
        this.obj.transform.position = new Vector3(x,y,0);
        this.position = this.obj.transform.position;
    }

    public Vector3 getNodePosition(HexCell node)
    {
        return node.position + offset;
    }

	/// <summary>
	/// match_locked must be cleared on the cells, as reset does, before a new search. A locked cell
	/// is skipped, which stops revisits within one search and also leaves the cell out of later
	/// searches until it is cleared.
	/// </summary>
	public void searchMatch(HexCell start, ref List<HexCell> list)
	{
		if (start.match_locked)
		{
			return;
		}
		start.match_locked = true;
		
		list.Add(start);
		
		//上方
		int x = start.x;
		int y = start.y + 1;

		if (y < row)
		{
			HexCell cell = nodes[y, x];
			
			if (start.compare(cell))
			{
				this.searchMatch(cell, ref list);
			}
		}

		//右上
		if (start.x % 2 == 0)
		{
			// Because odd columns sit half a row higher, an even column's upper-right neighbor
			// shares its row and its lower-right neighbor is one row below. An odd column's
			// right-hand neighbors are one row above and in the same row, and the left side
			// mirrors this.
			x = start.x + 1;
			y = start.y;

			if (x < column)
			{
				HexCell cell = this.nodes[y, x];
			
				if (start.compare(cell))
				{
					this.searchMatch(cell, ref list);
				}
			}
		}
		else
		{
			x = start.x + 1;
			y = start.y + 1;

			if (y < row && x < column)
			{
				HexCell cell = this.nodes[y, x];

				if (start.compare(cell))
				{
					this.searchMatch(cell, ref list);
				}
			}
		}
		
		//右下
		if (start.x % 2 == 0)
		{
			x = start.x + 1;
			y = start.y - 1;

			if (x < column && y >= 0)
			{
				HexCell cell = nodes[y, x];

				if (start.compare(cell))
				{
					this.searchMatch(cell, ref list);
				}
			}
		}
		else
		{
			x = start.x + 1;
			y = start.y;

			if (x < column)
			{
				HexCell cell = nodes[y, x];

				if (start.compare(cell))
				{
					this.searchMatch(cell, ref list);
				}
			}
		}
		
		//下方
		x = start.x;
		y = start.y - 1;

		if (y >= 0)
		{
			HexCell cell = this.nodes[y, x];

			if (start.compare(cell))
			{
				this.searchMatch(cell, ref list);
			}
		}

		//左下
		if (start.x % 2 == 0)
		{
			x = start.x - 1; 
			y = start.y - 1;

			if (x >= 0 && y >= 0)
			{
				HexCell cell = this.nodes[y, x];

				if (start.compare(cell))
				{
					this.searchMatch(cell, ref list);
				}
			}
		}
		else
		{
			x = start.x - 1; 
			y = start.y;

			if (x >= 0)
			{
				HexCell cell = this.nodes[y, x];

				if (start.compare(cell))
				{
					this.searchMatch(cell, ref list);
				}
			}
		}

		//左上
		if (start.x % 2 == 0)
		{
			x = start.x - 1;
			y = start.y;

			if (x >= 0)
			{
				HexCell cell = this.nodes[y, x];

				if (start.compare(cell))
				{
					this.searchMatch(cell, ref list);
				}
			}
		}
		else
		{
			x = start.x - 1;
			y = start.y + 1;

			if (x >= 0 && y < row)
			{
				HexCell cell = this.nodes[y, x];

				if (start.compare(cell))
				{
					this.searchMatch(cell, ref list);
				}
			}
		}
	}

    public override void destroy()
    {
    }
    
    /// <summary>
    /// Returns an uninitialised grid; row, column, the radii and space must be assigned before
    /// init.
    /// </summary>
    public static HexGrid Create()
    {
        return new HexGrid();
    }
}
