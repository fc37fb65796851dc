/*
 * Each physics step, a shooter enemy with positive health fires at the target when it is within
 * shootRange: it turns toward it, plays fire animation, sound and a delayed muzzle flash. When
 * first is set, each firing step drains an 800-point HP pool shown on Energy, and emptying it
 * triggers one loss. At zero health it runs a one-time death sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class PoliceControll : MonoBehaviour
{
    public Transform target;
    public float shootRange = 10.0f;
    public float distance;
    public float enemyHealth = 12f;

    public GameObject muzzleFlash;
    public Transform muzzlePosition;
    public AudioSource shootAudio;
    public AudioSource dieAudio;

    private Animation anim;

    public Slider Energy;
    private float HP;
    public bool first;
    private bool failed;

    public GameObject blast;

    /// <summary>
    /// Guards the death branch so it runs at most once.
    /// </summary>
    private bool check = true;

    // Use this for initialization
    void Start()
    {
        anim = gameObject.GetComponent<Animation>();
        if (first == true)
        {

            HP = 800f;
            Energy.value = HP;
        }
    }
    void FixedUpdate()
    {
        distance = Vector3.Distance(transform.position, target.position);
        if (enemyHealth > 0)
        {
            if (distance <= shootRange)
            {
                Vector3 dir = target.position - transform.position;
                // Zeroing y keeps the turn to yaw only, so the enemy never tilts toward a higher
                // or lower target.
                dir.y = 0;

                Quaternion lookTarget = Quaternion.LookRotation(dir);
                // In FixedUpdate deltaTime is the fixed step; at Unity's default 0.02 the factor
                // is 1, so it faces the target at once.
                transform.rotation = Quaternion.Slerp(transform.rotation, lookTarget, Time.deltaTime * 50);
                anim.Play("Fire");
                //Audio
                if (!shootAudio.isPlaying && !failed)
                {
                    shootAudio.Play();
                }
                // Starts a new coroutine every firing step, giving one flash per step, each 0.1
                // seconds late.
                StartCoroutine(gunFlash());
                if (first == true)
                {
                    // One point per step: 800 steps, 16 seconds at 0.02.
                    HP -= 1;
                    Energy.value = HP;
                    if (HP <= 0 && !failed)
                    {
                        blast.SetActive(true);
                        failed = true;
                        GameManager.Instance.GameLoose();
                    }
                }
            }
            else
            {
                shootAudio.Stop();
                anim.Play("Rest2");
            }
        }
        else // when enemy die
        {
            // With no objectives left, check stays true and the sound stops are skipped.
            if (GameManager.Instance.Objectives > 0 && check)
            {
                check = false;
                shootAudio.Stop();
                dieAudio.Play();
                gameObject.GetComponent<bl_MiniMapItem>().DestroyItem(true);
                if (GameManager.Instance.CurrentLevel != 6)
                {

                    GameManager.Instance.Objectives -= 1;
                }
            }

        }
    }
    IEnumerator gunFlash()
    {
        yield return new WaitForSeconds(0.1f);
        Instantiate(muzzleFlash, muzzlePosition.position, Quaternion.identity);
    }

}
