/*
 * Picks, follows and fires at targets for one unit. Update accumulates the time since the last
 * shot, and once that passes the interval from getTime, it seeks a target every few frames and
 * fires while the target is within weapon range. Otherwise it drops the target or, if the target
 * was forced, follows it. A forced target comes from Attack, ForceTarget or a raging unit's own
 * search and is kept even when out of range; Move and DropTarget clear it. The target is messaged
 * the first time it comes within range, and messaged again when it is lost.
 */
using System;
using PathologicalGames;
using System.Linq;
using UnityEngine;

public class UnitEnemyAttacker : MonoBehaviour
{
    private VectorSourceDestinationDrawer attackDrawer;
    private NavMeshAgent navMesh;
    private UnitStats unitStats;
    private UnitMover unitMover;
    private WeaponVizualizer weaponVizualizer;
    private UnitEnemyDetector unitEnemyDetector;
    private float timeFromLastShot;

    private GameObject target;
	/// <summary>
	/// True while the target was ordered or picked in rage; such a target isn't dropped when it
	/// goes out of range.
	/// </summary>
	public bool forced;
	public bool fightingWithTarget;
	public GameObject uiStatusInCombat;

	public bool showAttackDrawer;
	/// <summary>
	/// Raging units may pick targets out of range, and they force every target they find.
	/// </summary>
	public bool raging;
	public bool touchUnits;
	public bool touchEnemies;
	public bool cantAttackWhileMoving;
	/// <summary>
	/// Counts frames since the last automatic search and is used to throttle SeekTarget.
	/// </summary>
	private int framesSinceSeek;
	
    private void Awake()
    {
        navMesh = GetComponent<NavMeshAgent>();
        unitStats = GetComponent<UnitStats>();
        unitMover = GetComponent<UnitMover>();
        weaponVizualizer = GetComponent<WeaponVizualizer>();
        unitEnemyDetector = GetComponent<UnitEnemyDetector>();
    }

    /// <summary>
    /// The coordinates are not used here; this only clears the current target.
    /// </summary>
    public void Move(Vector3 coordinates)
    {
        DropTarget();
    }

    public void Attack(GameObject enemy)
    {
        ForceTarget(enemy);
    }

    private void Update()
    {
	    framesSinceSeek++;
	    timeFromLastShot += Time.deltaTime;
        // A deactivated target is treated as killed.
        if (this.target != null && !this.target.activeSelf)
        {
            this.unitMover.OnEnemyKilled(this.target);
            DropTarget();
        }

        // With this flag set, a unit moving faster than 0.5 neither seeks nor fires.
        if (this.cantAttackWhileMoving && this.navMesh.velocity.magnitude > 0.5f)
        {
            
        }
        else if (timeFromLastShot > this.unitStats.getTime())
		{
			// search for target
			if (this.target == null && !this.forced && framesSinceSeek > Consts.ENEMY_AUTOMATIC_SEARCHING_EVERY_NTH_FRAME + UnityEngine.Random.Range(0, 5))
			{
				// With threshold N, a search happens only after N+1 to N+5 frames, chosen at
				// random on each check.
				SeekTarget();
				framesSinceSeek = 0;
			}
		    if (target != null)
		    {
			    float distance = GetDistance(this.target);
			    // shoot target
			    if (distance < this.unitStats.getDistance())
			    {
				    // A forced unit halts once the target is in range, unless it is raging, in
				    // which case it keeps following.
				    if (forced && !raging)
				    {
					    this.unitMover.Stop();
				    }
				    OnTargetFound();
				    FireAtTarget(this.target);
			    }
			    else
			    {
				    // drop target
				    if (!forced)
				    {
					    OnTargetLost();
					    DropTarget();
				    }
				    else
				    {
                        this.FollowTarget();
				    }
			    }
		    }

		    // When the forced target is out of range, the unit fires at another hittable unit in
		    // the meantime. Because a target is set, FindTarget looks only at units that are
		    // attacking this one.
		    if (target != null && forced)
            {
                if (GetDistance(this.target) > this.unitStats.getDistance())
                {
                    var otherTarget = this.FindTarget();
                    if (otherTarget != null && this.CanHit(otherTarget))
                    {
                        this.FireAtTarget(otherTarget);
                    }
                }
            }
		}
	    UpdateLines();
	    UpdateStatuses();
	}

    private void FireAtTarget(GameObject target)
    {
        if (this.weaponVizualizer != null)
        {
            this.weaponVizualizer.Fire(target, this.unitStats.generateDamageHolder(), this.touchUnits, this.touchEnemies);
        }
        // The shot interval is reset even when there is no WeaponVizualizer.
        this.timeFromLastShot = 0;
    }

    private void SeekTarget()
    {
        var target = this.FindTarget();
        if (target != null)
        {
            if (this.target != null)
            {
                this.DropTarget();
            }
            this.target = target;

            // A raging unit follows what it finds instead of waiting for it to come into range.
            if (this.raging)
            {
                this.ForceTarget(target);
            }
        }
    }

    private GameObject FindTarget()
    {
        GameObject target = null;
        if (this.unitEnemyDetector.unitAttackingEnemies.Count() > 0)
        {
            target = this.unitEnemyDetector.unitAttackingEnemies
                .Where((x) => this.CanHit(x) || this.raging)
                .OrderBy((x) => this.GetDistance(x))
                .FirstOrDefault();
        }
        // Visible enemies are searched only if no current target exists; an attacker found above
        // is replaced here only by a visible enemy that qualifies.
        if (this.target == null && this.unitEnemyDetector.seeingEnemies.Count() > 0)
        {
            // Raging units skip a candidate that already has MAX_ENEMIES_PER_UNIT or more of its
            // spotters targeting it.
            target = this.unitEnemyDetector.seeingEnemies
                .Where((x) => (this.CanHit(x) || this.raging) && !(this.raging && x.GetComponent<UnitEnemyDetector>().unitSpottingEnemies.Count((enemy) => enemy.GetComponent<UnitEnemyAttacker>().target == x) >= Consts.MAX_ENEMIES_PER_UNIT))
                .OrderBy((x) => this.GetDistance(x))
                .FirstOrDefault() ?? target;
        }
        return target;
    }

    private void OnTargetFound()
	{
		// The message is sent once per engagement; fightingWithTarget stays set until
		// OnTargetLost.
		if (this.target.activeSelf && !this.fightingWithTarget)
		{
			this.target.SendMessage(Consts.BROADCAST_BEING_ATTACKED_BY_ENEMY, this.gameObject);
			this.fightingWithTarget = true;
		}
	}

	private void OnTargetLost()
	{
		if (this.target.activeSelf)
		{
			this.target.SendMessage(Consts.BROADCAST_SPOTTED_BEING_ATTACKED_BY_ENEMY, this.gameObject);
		}
		this.fightingWithTarget = false;
	}

	private void OnEnemyKilled(GameObject enemy)
	{
		if (enemy == this.target)
		{
			this.DropTarget();
			// DontRequireReceiver keeps this from logging an error when no component handles the
			// message.
			this.SendMessage(Consts.BROADCAST_CONTINUE_DEEDS, SendMessageOptions.DontRequireReceiver);
		}
	}

	private void OnDeath()
	{
		this.DropTarget();
	    // attackDrawer exists only under this condition, which OnSpawned, UpdateLines and
	    // OnDespawned all share.
	    if (this.showAttackDrawer || Consts.DEBUG_DRAW_ALL_TARGETS)
		{
			this.attackDrawer.hide();
		}
	}

	public void DropTarget()
	{
		// The lost message goes out only if the target was told it was being attacked.
		if (this.target != null && this.fightingWithTarget)
		{
			OnTargetLost();
		}

		this.target = null;
		this.forced = false;
	}

	public void ForceTarget(GameObject target)
	{
		this.DropTarget();
		this.target = target;
		this.forced = true;
        this.FollowTarget();
	}

	private void FollowTarget()
	{
        if (this.target != null)
        {
            // Avoids restarting Follow when the unit is already following this target.
            if (this.unitMover.state != UnitMover.State.FOLLOWING || this.unitMover.followedTarget != this.target)
            {
                this.unitMover.Follow(this.target);
            }
        }
	}

	private float GetDistance(GameObject other)
	{
		return Vector3.Distance(other.transform.position, this.transform.position);
	}

	private bool CanHit(GameObject other)
	{
		return this.GetDistance(other) < this.unitStats.getDistance();
	}
	
	
	private void UpdateLines()
	{
	    if (this.showAttackDrawer || Consts.DEBUG_DRAW_ALL_TARGETS)
		{
			if (this.target != null && this.forced)
			{
				this.attackDrawer.updateAndDraw(this.transform.position, this.target.transform.position);
			}
			else
			{
				this.attackDrawer.hide();
			}
		}
	}

	private void UpdateStatuses()
	{
		if (this.uiStatusInCombat != null)
		{
			this.uiStatusInCombat.SetActive(this.fightingWithTarget);
		}
	}

	void OnSpawned() 
	{
		if (this.showAttackDrawer || Consts.DEBUG_DRAW_ALL_TARGETS)
		{
			this.attackDrawer = new VectorSourceDestinationDrawer(Color.red);
		}
	}
	
	void OnDespawned() 
	{
		if (this.showAttackDrawer || Consts.DEBUG_DRAW_ALL_TARGETS)
		{
			this.attackDrawer.clear();
			this.attackDrawer = null;
		}
		this.DropTarget();
    }
}
