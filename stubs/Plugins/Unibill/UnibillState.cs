// Stand-in for the Unibill plug-in's UnibillState (billing service): how initialising the biller ended.
public enum UnibillState
{
	SUCCESS
}
