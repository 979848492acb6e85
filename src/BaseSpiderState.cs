/*
 * Base for spider states: holds the owning Spider and offers empty virtual hooks, including one
 * for character-controller hits.
 */
using UnityEngine;

public class BaseSpiderState
{
	protected Spider spider;
	
	public BaseSpiderState(Spider s)
	{
		spider = s;
	}
	
	#region State machine
	
	public virtual void	OnEnterState()
	{
	}
	
	public virtual void	OnExitState()
	{
	}
	
	public virtual void	OnUpdate()
	{
		
	}
	
	public virtual void	OnCollision(ControllerColliderHit hit)
	{
		
	}
	#endregion
}
