/*
 * On entry, the moving state computes a horizontal heading toward Destinies[NextDestiny] and picks
 * a random speed. OnUpdate then runs in two phases. In phase 0 the spider turns in place until it
 * is within 10 degrees of the heading. In phase 1 it keeps turning while it steps toward the
 * target. When it arrives it snaps onto the target and returns to idle, which picks the next
 * waypoint.
 */
using UnityEngine;

public class SpiderMoveState:BaseSpiderState
{
  #region implemented abstract members of BaseEntityState

  public SpiderMoveState(Spider s):base(s)
  {
  }

  Vector3 target;
  Vector3 dirMove;
  Quaternion rFinal;
  int state;
  float moveSpeed;
  float rotateSpeed = 10;

  public override void OnEnterState()
  {



    this.target = this.spider.Destinies[this.spider.NextDestiny];
    this.dirMove = this.target-this.spider.transform.position;
    // Zeroing y keeps the heading and the steps level, so any height difference is only applied by
    // the final snap to the target.
    this.dirMove.y = 0;

    this.dirMove = this.dirMove.normalized;
    this.rFinal = Quaternion.LookRotation(this.dirMove);
    this.state =0;
    // Random.Range with floats includes both ends, giving a speed from 4 to 10 units per second.
    this.moveSpeed = 5+Random.Range(-1f,5f);

    this.spider.animator.SetTrigger("tRun");

    this.spider.theCollider.enabled = true;
  }

  public override void OnExitState()
  {

  }

  public override void OnUpdate()
  {

    if(this.state == 0)
    {
      this.spider.transform.rotation = Quaternion.Slerp(this.spider.transform.rotation,this.rFinal,Time.deltaTime*this.rotateSpeed);

      float ang =  Quaternion.Angle(this.spider.transform.rotation,this.rFinal);



      if(ang<10f)
      {
        this.state = 1;
      }
    }
    else
    if(this.state == 1)
    {

      this.spider.transform.rotation = Quaternion.Slerp(this.spider.transform.rotation,this.rFinal,Time.deltaTime*this.rotateSpeed);

      Vector3 move = this.dirMove.normalized* Time.deltaTime*this.moveSpeed;

      float movemag = move.magnitude;

      float distanceToTarget =Vector2.Distance(new Vector2(this.spider.transform.position.x,this.spider.transform.position.z),new Vector2(this.target.x,this.target.z));

      // Snap when the remaining flat distance is within one frame's step. For example, at speed 6
      // and 0.02 s per frame the step is 0.12, so anything within 0.12 snaps instead of
      // overshooting.
      if( distanceToTarget<=movemag)
      {
        this.spider.transform.position=this.target;
        this.spider.ChangeState(ESpiderStates.SPIDER_IDLE);
      }
      else
      {
        this.spider.transform.position+=move;
      }
    }
  }

  public override void OnCollision(ControllerColliderHit hit)
  {

  }
  #endregion

}
