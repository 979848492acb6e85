/*
 * While idle, the spider waits a random 0.2 to 1.0 seconds, then moves to its next waypoint and
 * enters the moving state. The timer is frozen whenever stayStill is set.
 */
using UnityEngine;

public class SpiderIdleState:BaseSpiderState
{
  #region implemented abstract members of BaseEntityState

  public SpiderIdleState(Spider s):base(s)
  {
  }

  public override void OnEnterState()
  {
    this.spider.animator.SetTrigger("tIdle");
    this.delay = 0.2f+Random.Range(0f,0.8f);

    this.spider.theCollider.enabled = true;


  }

  public override void OnExitState()
  {

  }

  private float delay;

  public override void OnUpdate()
  {

    if(!this.spider.stayStill)
    {
      if(this.delay<=0)
      {

        this.spider.NextDestiny++;

        // Wrapping at 2 makes the spider alternate between Destinies[0] and Destinies[1], however
        // many entries that array holds.
        if( this.spider.NextDestiny>=2)
        {
          this.spider.NextDestiny = 0; 
        }


        this.spider.ChangeState(ESpiderStates.SPIDER_MOVING);
      }
      this.delay-=Time.deltaTime;
    }

  }

  public override void OnCollision(ControllerColliderHit hit)
  {

  }
  #endregion

}
