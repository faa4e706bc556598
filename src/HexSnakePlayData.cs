/*
 * Saved state of a running game: a copy of the score board, every grid cell flattened row-major
 * with index i * column + j, and the snake's queued colors and last color. Create gathers this
 * from a live HexSnakePlay, and HexGrid.reset(HexCellData[]) reads nodes back in the same order.
 */
using System.Collections.Generic;
using GameKit;
using LitJson;
using UnityEngine;

public class HexSnakePlayData : ICacheData
{
    public ScoreBoardData score_board;

    public HexCellData[] nodes;

    public HexCell.ColorTag[] color_prepare;

    public HexCell.ColorTag last_color;

    public HexSnakePlayData()
    {
    }

    public string toData(bool is_encrypt)
    {
		return JsonMapper.ToJson (this);
    }

    public static HexSnakePlayData Create(HexSnakePlay gameplay)
    {
        HexSnakePlayData data = new HexSnakePlayData();

        data.score_board = ScoreBoardData.Create(gameplay.score_board);

		var ret = new List<HexCellData>();

		for (int i = 0; i < gameplay.grid.row; i++) {
			for (int j = 0; j < gameplay.grid.column; j++) {
				ret.Add (HexCellData.Create (gameplay.grid.nodes [i, j]));
			}
		}

        data.nodes = ret.ToArray();

        data.color_prepare = gameplay.snake.color_prepare.ToArray();
        data.last_color = gameplay.snake.last_color;

        return data;
    }
}
