/// <summary>
/// OH.balls is ordered like these values.
/// </summary>
public enum BallType {
	BALL,
	RAKETA,
	MINA,
	TELEPORT
}
