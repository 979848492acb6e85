/*
 * Base for skeleton states: holds the owning Skeleton; each hook is an empty virtual, so
 * subclasses override only what they use.
 */
using UnityEngine;

public class BaseSkeletonState
{
	protected Skeleton skeleton;
	
	public BaseSkeletonState(Skeleton s)
	{
		skeleton = s;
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
	
	public virtual void	OnCollision(Collision hit)
	{
		
	}
	
	public virtual void	OnTrigger(Collider hit)
	{

	}
	#endregion
}
