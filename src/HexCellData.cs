/*
 * Serializable snapshot of one HexCell's persistent state; Create copies it from a live cell, and
 * HexCell.reset(HexCellData) applies it back.
 */
using GameKit;
using LitJson;

public class HexCellData : ICacheData
{
    public HexCell.TypeTag type_tag;

    public HexCell.ColorTag color_tag;

    public bool is_head;

    public bool is_last_head;

    public bool has_sub;

    public HexCell.ColorTag sub_color_tag;

    public HexCellData()
    {
    }

    /// <summary>
    /// is_encrypt is not used; the result is the plain LitJson output of the public fields.
    /// </summary>
    public string toData(bool is_encrypt)
    {
		return JsonMapper.ToJson (this);
    }

    public static HexCellData Create(HexCell cell)
    {
        HexCellData data = new HexCellData();
        data.type_tag = cell.type_tag;
        data.color_tag = cell.color_tag;
        data.is_head = cell.is_head;
        data.is_last_head = cell.is_last_head;
        data.has_sub = cell.has_sub;
        data.sub_color_tag = cell.sub_color_tag;

        return data;
    }
}
