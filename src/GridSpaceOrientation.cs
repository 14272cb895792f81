/// <summary>
/// Shape of one grid cell: empty, a full block, or a block with one corner cut away. Stored in
/// grids and level data, and BlockCollection keeps one slot per name in this order.
/// </summary>
public enum GridSpaceOrientation {
	None,
	Filled,
	Upper_Left_Angled,
	Upper_Right_Angled,
	Bottom_Left_Angled,
	Bottom_Right_Angled,
	Upper_Left_Angled_Vertical,
	Upper_Right_Angled_Vertical,
	Bottom_Left_Angled_Vertical,
	Bottom_Right_Angled_Vertical,
	Upper_Left_Angled_Horizontal,
	Upper_Right_Angled_Horizontal,
	Bottom_Left_Angled_Horizontal,
	Bottom_Right_Angled_Horizontal
}
