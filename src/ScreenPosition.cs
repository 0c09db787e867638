/// <summary>
/// Nine cells of a 3×3 grid, row by row from upper left, 0 to 8.
/// </summary>
public enum ScreenPosition {
	UpperLeft = 0,
	UpperMiddle,
	UpperRight,
	Left,
	Middle,
	Right,
	LowerLeft,
	LowerMiddle,
	LowerRight
}
