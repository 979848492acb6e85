/*
 * When the spider enters its death state, it turns to face opposite the player's forward
 * direction, plays the death animation and disables its collider. If it has an AudioSource, its
 * current sound stops and one of two non-looping death clips from AudioManager plays, chosen by
 * the GameObject's name.
 */
using UnityEngine;

public class SpiderDeadState:BaseSpiderState
{
  #region implemented abstract members of BaseEntityState

  public SpiderDeadState(Spider s):base(s)
  {
  }

  public override void OnEnterState()
  {


    // Looking along the reverse of the player's forward makes the dead spider face back toward the
    // player's view.
    this.spider.transform.rotation = Quaternion.LookRotation(-Game.Instance.playerController.transform.forward, Vector3.up);
    this.spider.animator.SetTrigger("tDeath");
    this.spider.theCollider.enabled = false;


    if(this.spider.audio!=null)
    {

      this.spider.audio.Stop();

      if(this.spider.gameObject.name == "ANIMAL Spider Ground")
      {
        this.spider.audio.clip = AudioManager.instance.dClips["PRADERA_Aran_a muerte"];
      }
      else
      {
        this.spider.audio.clip = AudioManager.instance.dClips["NIEVE_Aran_a muerte"];
      }

      this.spider.audio.loop = false;
      this.spider.audio.Play();

    }

  }

  #endregion

}
