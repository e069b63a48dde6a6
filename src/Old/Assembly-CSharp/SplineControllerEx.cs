/*
 * Moves an object along a Spline or lets its Animation play, then decides when to stop it and
 * deactivate its enemy. Start either hands the spline to StartSplineEx or arms the animation path.
 * On each frame with a nonzero time step, UpdateInternal advances time, lets
 * SplineParent.UpdateInternal place the object, and adds a smoothed roll taken from the change in
 * yaw. AnimFinished, SplineFinished, CheckPathDestroyed, DoDestruct and SetSplineStopped halt
 * movement by setting m_state to STOPPED; after that the object is only watched for falling behind
 * the camera. A separate coroutine, DoFollowCamera, moves the root transform so it approaches the
 * camera, holds beside it and then leaves.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
[AddComponentMenu("Splines/Spline Controller Ex")]
public class SplineControllerEx : MonoBehaviour
{
    public bool AutoStart;
    public bool DestroyAtEnd = true;
    public bool DestroyAtCamera;
    public Spline SplineParent;
    public FollowCamera follow_camera;

    /// <summary>
    /// Starts at RESET and StartSplineEx sets ONCE; any STOPPED value makes UpdateInternal skip
    /// movement.
    /// </summary>
    private eSplineState m_state = eSplineState.RESET;

    private Transform m_transform;
    private float mCurrentTime;
    /// <summary>
    /// Segment index that is passed to SplineParent.UpdateInternal and replaced by its return value
    /// each frame.
    /// </summary>
    private int mCurrentIdx = 1;
    /// <summary>
    /// Bank angle in degrees, blended every frame and clamped to ±45.
    /// </summary>
    private float m_roll;
    private float m_prev_rotation_y;
    private Vector3 m_pos_offset;
    private float m_time_offset;

    private bool m_destroyed;

    private Animation m_animation;

    private Vector3 m_speed_vector = Vector3.zero;
    private Vector3 m_prev_pos = Vector3.zero;
    /// <summary>
    /// While this is nonzero, SetPathDestroyed leaves the stop to the timer in
    /// SetCheckDestroyedTime.
    /// </summary>
    private float m_check_destroyed_time;
    private bool m_path_destroyed;

    /// <summary>
    /// Makes the first update after a start sample position and yaw after the spline has placed the
    /// object, so the first roll delta is not measured against a stale yaw.
    /// </summary>
    private bool m_first_frame;

    /// <summary>
    /// True while DoFollowCamera runs; it keeps Start from launching a second copy and tells
    /// SetFollowCamera to restart the running one.
    /// </summary>
    private bool m_following_camera;

    public EnemyInfo m_enemy_info;

    public virtual void Awake()
    {
        mCurrentIdx = 1;
        mCurrentTime = 0;
        m_animation = animation;
        m_state = eSplineState.RESET;
        m_transform = transform;
        m_pos_offset = Vector3.zero;
        // Looks on the root object, so this component can sit on a child; the result may be null,
        // and the code checks it before each use.
        m_enemy_info = (EnemyInfo)m_transform.root.gameObject.GetComponent(typeof(EnemyInfo));
    }

    public virtual void Start()
    {
        // Update stays off; only the animation branch below turns it back on here.
        enabled = false;
        if (AutoStart)
        {
            if (SplineParent)
            {
                StartSplineEx(SplineParent, m_pos_offset, 0f);
            }
            else
            {
                StartAnimation();
                enabled = true;
            }
        }
        if (follow_camera && !m_following_camera)
        {
            StartCoroutine("DoFollowCamera");
        }
    }

    public virtual void OnSpawn()
    {
        m_state = eSplineState.RESET;
        m_destroyed = false;
        follow_camera = null;
        m_following_camera = false;
    }

    public virtual void StartAnimation()
    {
        m_prev_pos = m_transform.position;
        m_speed_vector = Vector3.zero;
        m_check_destroyed_time = 0f;
        m_path_destroyed = false;
        m_first_frame = true;
    }

    public virtual void StartSplineEx(Spline _spline_parent, Vector3 _pos_offset, float _time_offset)
    {
        // A result of -1 aborts the start and leaves all state unchanged.
        mCurrentIdx = _spline_parent.CalcStartIndex(_time_offset, 1);
        if (mCurrentIdx == -1)
        {
            return;
        }
        SplineParent = _spline_parent;
        m_state = eSplineState.ONCE;
        m_prev_rotation_y = 0f;
        m_prev_pos = Vector3.zero;
        m_speed_vector = Vector3.zero;
        m_roll = 0f;
        m_pos_offset = _pos_offset;
        m_time_offset = _time_offset;
        mCurrentTime = m_time_offset;
        m_check_destroyed_time = 0f;
        m_path_destroyed = false;
        m_first_frame = true;
        SendMessage("OnSplineStart", null, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// A zero time does nothing. Otherwise it waits, clears the time so later SetPathDestroyed
    /// calls act at once, then runs CheckPathDestroyed in case the path was destroyed during the
    /// wait.
    /// </summary>
    public virtual IEnumerator SetCheckDestroyedTime(float _check_destroyed_time)
    {
        m_check_destroyed_time = _check_destroyed_time;
        if (m_check_destroyed_time != 0f)
        {
            yield return new WaitForSeconds(m_check_destroyed_time);
            m_check_destroyed_time = 0f;
            CheckPathDestroyed();
        }
    }

    public virtual void Update()
    {
        // A paused frame skips the update, which also keeps the roll formula from dividing by a
        // zero deltaTime.
        if (Time.deltaTime != 0f)
        {
            UpdateInternal();
        }
    }

    public virtual void UpdateInternal()
    {
        if (m_state == eSplineState.STOPPED)
        {
            // A stopped object is deactivated once the camera z passes the object z by more than 3
            // (object z 10, camera z 13.5 → 13.5 > 13), or once the object drops below y −2000.
            if (DestroyAtCamera && (camera_movement.s_camera_pos.z > m_transform.position.z + 3f || !(m_transform.position.y >= -2000f)))
            {
                DoDestroyAtCamera();
            }
            return;
        }
        // An animation that has clips but is no longer playing counts as finished; this runs
        // before the spline check, so objects with no spline still end.
        if ((bool)m_animation && m_animation.GetClipCount() > 0 && !m_animation.isPlaying)
        {
            AnimFinished();
            return;
        }
        if (!SplineParent)
        {
            return;
        }
        mCurrentTime += Time.deltaTime;
        int num = SplineParent.UpdateInternal(mCurrentTime, mCurrentIdx, this);
        // If the returned index is lower than the current one, the spline has gone back to an
        // earlier segment and the time restarts at zero.
        if (num < mCurrentIdx)
        {
            mCurrentTime = 0f;
        }
        mCurrentIdx = num;
        if (m_first_frame)
        {
            m_prev_pos = m_transform.position;
            m_prev_rotation_y = m_transform.rotation.eulerAngles.y;
            m_first_frame = false;
        }
        if (m_state != eSplineState.STOPPED && Time.deltaTime != 0f && SplineParent.AutoRolling)
        {
            float y = m_transform.rotation.eulerAngles.y;
            // Change in yaw this frame, in degrees.
            float sensitivity = y - m_prev_rotation_y;
            // A jump of 180 or more is read as crossing the 0/360 boundary, so the roll keeps its
            // old value.
            if (!(sensitivity >= 180f) && !(sensitivity <= -180f))
            {
                // Mixes 40% of the yaw rate with 60% of the old roll; 1° in 0.02 s gives a rate of
                // 50, so a roll of 0 becomes 20.
                m_roll = Mathf.Clamp(0.4f * sensitivity / Time.deltaTime + 0.6f * m_roll, -45f, 45f);
            }
            m_prev_rotation_y = y;
            // Banks around the local z axis, opposite in sign to the yaw rate.
            m_transform.Rotate(Vector3.forward * (0f - m_roll));
        }
    }

    /// <summary>
    /// With a start delay, it waits one frame, stops the animation, waits for the delay, detaches
    /// the enemy root from its parent and plays "anim_1"; then it waits _absolut_anim_time in every
    /// case.
    /// </summary>
    public virtual IEnumerator WaitForAnimEnd(float _absolut_anim_time, float _anim_start_delay)
    {
        if (_anim_start_delay != 0f && (bool)m_animation)
        {
            yield return null;
            m_animation.Stop();
            yield return new WaitForSeconds(_anim_start_delay);
            if ((bool)m_enemy_info && (bool)m_enemy_info.m_root_transform.parent)
            {
                m_enemy_info.m_root_transform.parent = null;
            }
            m_animation.Play("anim_1");
        }
        yield return new WaitForSeconds(_absolut_anim_time);
        // Finishes at once unless DestroyAtCamera and DestroyAtEnd are both set and the time is
        // zero. After AnimFinished, it goes on to the camera wait only when DestroyAtCamera is set
        // without DestroyAtEnd.
        if (!DestroyAtCamera || !DestroyAtEnd || _absolut_anim_time != 0f)
        {
            AnimFinished();
            if (!DestroyAtCamera || DestroyAtEnd)
            {
                yield break;
            }
        }
        // Polls each frame using the same thresholds as the stopped check in UpdateInternal.
        while (!(camera_movement.s_camera_pos.z >= m_transform.position.z + 3f) && !(m_transform.position.y <= -2000f))
        {
            yield return null;
        }
        DoDestroyAtCamera();
    }

    public virtual void DoDestroyAtCamera()
    {
        // With an EnemyInfo and a parent, the enemy's own deactivation runs; otherwise the whole
        // GameObject hierarchy is deactivated.
        if ((bool)m_enemy_info)
        {
            if ((bool)m_transform.parent)
            {
                m_enemy_info.DeactivateEnemy();
            }
            else
            {
                gameObject.SetActiveRecursively(false);
            }
        }
        else
        {
            gameObject.SetActiveRecursively(false);
        }
    }

    public virtual IEnumerator DoFollowCamera()
    {
        m_following_camera = true;
        Transform root_transform = m_transform.root;
        Vector3 lerp_start_position;
        lerp_start_position = default(Vector3);
        // In landscape, every z taken relative to the camera is pushed 40 units further.
        float landscape_offset_z = ((!PlatformUtils.IsLandscape()) ? 0f : 40f);
        // An x distance of zero means the current x is kept.
        lerp_start_position.x = ((!(follow_camera.follow_camera_start_dist_x == 0f)) ? follow_camera.follow_camera_start_dist_x : root_transform.position.x);
        lerp_start_position.y = root_transform.position.y + follow_camera.follow_camera_start_dist_y;
        lerp_start_position.z = camera_movement.s_camera_pos.z + follow_camera.follow_camera_start_dist + landscape_offset_z;
        Vector3 lerp_end_position = new Vector3(root_transform.position.x, root_transform.position.y, 0f);
        // Counts from 1 down to 0; because Lerp runs from end to start, 1 is the start position.
        float follow_lerp = 1f;
        // A lerp time of 2 gives 0.5 per second, so 2 seconds; times at or below 0.001 fall back
        // to 0.25 per second, which is 4 seconds.
        float inv_lerp_time = ((!(follow_camera.follow_lerp_time <= 0.001f)) ? (1f / follow_camera.follow_lerp_time) : 0.25f);
        while (follow_lerp > 0f)
        {
            // Recomputed every frame so the target follows the moving camera.
            lerp_end_position.z = camera_movement.s_camera_pos.z + follow_camera.follow_camera_dist + landscape_offset_z;
            root_transform.position = Vector3.Lerp(lerp_end_position, lerp_start_position, Mathf.SmoothStep(0f, 1f, follow_lerp));
            follow_lerp -= Time.deltaTime * inv_lerp_time;
            yield return null;
        }
        // The hold phase keeps x and y and tracks the camera in z for follow_camera_stay_time
        // seconds.
        follow_lerp = follow_camera.follow_camera_stay_time;
        while (follow_lerp > 0f)
        {
            follow_lerp -= Time.deltaTime;
            Vector3 follow_position = root_transform.position;
            follow_position.z = camera_movement.s_camera_pos.z + follow_camera.follow_camera_dist + landscape_offset_z;
            root_transform.position = follow_position;
            yield return null;
        }
        follow_lerp = 1f;
        // The exit starts from wherever the hold left the object.
        lerp_start_position = root_transform.position;
        lerp_end_position.x = ((!(follow_camera.follow_camera_end_dist_x == 0f)) ? follow_camera.follow_camera_end_dist_x : root_transform.position.x);
        lerp_end_position.y = root_transform.position.y + follow_camera.follow_camera_end_dist_y;
        lerp_end_position.z = camera_movement.s_camera_pos.z + follow_camera.follow_camera_end_dist + landscape_offset_z;
        while (follow_lerp > 0f)
        {
            lerp_end_position.z = camera_movement.s_camera_pos.z + follow_camera.follow_camera_end_dist + landscape_offset_z;
            root_transform.position = Vector3.Lerp(lerp_end_position, lerp_start_position, Mathf.SmoothStep(0f, 1f, follow_lerp));
            follow_lerp -= Time.deltaTime * inv_lerp_time;
            yield return null;
        }
        // The end of the exit counts as the end of the animation.
        AnimFinished();
        m_following_camera = false;
    }

    public virtual void OnSetFollowCamera(GameObject _follow_camera_obj)
    {
        FollowCamera follow_camera = (_follow_camera_obj ? ((FollowCamera)_follow_camera_obj.GetComponent(typeof(FollowCamera))) : null);
        if ((bool)follow_camera)
        {
            SetFollowCamera(follow_camera);
        }
    }

    public virtual void SetFollowCamera(FollowCamera _follow_camera)
    {
        follow_camera = _follow_camera;
        if (m_following_camera)
        {
            // Writes the current gap to the camera, minus the landscape offset, into the shared
            // FollowCamera, so the restarted approach starts exactly at the current z: cam + (root
            // − cam − offset) + offset = root.
            follow_camera.follow_camera_start_dist = m_transform.root.position.z - camera_movement.s_camera_pos.z - ((!PlatformUtils.IsLandscape()) ? 0f : 40f);
            StopCoroutine("DoFollowCamera");
            m_following_camera = false;
        }
        StartCoroutine("DoFollowCamera");
    }

    public virtual Vector3 GetSpeedVector()
    {
        return m_speed_vector;
    }

    public virtual void AnimFinished()
    {
        // With DestroyAtEnd it deactivates the enemy if one exists; otherwise it disables this
        // component so Update stops.
        m_state = eSplineState.STOPPED;
        if (DestroyAtEnd)
        {
            if ((bool)m_enemy_info)
            {
                m_enemy_info.DeactivateEnemy();
            }
        }
        else
        {
            enabled = false;
        }
    }

    public virtual void SplineFinished()
    {
        m_state = eSplineState.STOPPED;
        // Behaves like AnimFinished, but first notifies receivers on the same GameObject.
        SendMessage("OnSplineFinished", null, SendMessageOptions.DontRequireReceiver);
        if (DestroyAtEnd)
        {
            if ((bool)m_enemy_info)
            {
                m_enemy_info.DeactivateEnemy();
            }
        }
        else
        {
            enabled = false;
        }
    }

    public virtual void CheckPathDestroyed()
    {
        // Acts only when the path is gone and the object itself is not destroyed: it drops the
        // spline and asks for physics through MakePhysical.
        if (m_path_destroyed && !m_destroyed)
        {
            m_state = eSplineState.STOPPED;
            SplineParent = null;
            SendMessage("MakePhysical", null, SendMessageOptions.DontRequireReceiver);
        }
    }

    public virtual void SetPathDestroyed()
    {
        m_path_destroyed = true;
        // With no timer pending, the reaction is immediate; otherwise SetCheckDestroyedTime runs
        // the check later.
        if (m_check_destroyed_time == 0f)
        {
            SendMessage("OnPathDestroy", null, SendMessageOptions.DontRequireReceiver);
            CheckPathDestroyed();
        }
    }

    public virtual void OnDestroyMy()
    {
        // m_destroyed, shared with DoDestructPhysical, makes destruction run only once.
        if (!m_destroyed)
        {
            m_destroyed = true;
            DoDestruct();
        }
    }

    public virtual void DoDestruct()
    {
        m_state = eSplineState.STOPPED;
        SplineParent = null;
        if ((bool)m_animation)
        {
            m_animation.Stop();
        }
        // Coroutines are stopped unless DestroyAtCamera is set with no follow camera, which leaves
        // a camera-distance wait in WaitForAnimEnd running.
        if ((bool)follow_camera || !DestroyAtCamera)
        {
            StopAllCoroutines();
        }
    }

    public virtual IEnumerator DoDestructPhysical()
    {
        // Measures velocity across one frame: it records the position, waits a frame and divides
        // the displacement by the earlier delta. For example, 0.5 units with td 0.02 gives 25
        // units/s, which GetSpeedVector then returns.
        if (!m_destroyed)
        {
            m_destroyed = true;
            yield return null;
            float td = Time.deltaTime;
            m_prev_pos = m_transform.position;
            yield return null;
            if (td != 0f)
            {
                m_speed_vector = (m_transform.position - m_prev_pos) / td;
            }
            DoDestruct();
        }
    }

    public virtual Vector3 GetPosOffset()
    {
        return m_pos_offset;
    }

    public virtual Transform GetTransformRef()
    {
        return m_transform;
    }

    public virtual EnemyInfo GetEnemyInfo()
    {
        return m_enemy_info;
    }

    public virtual void SetSplineStopped()
    {
        m_state = eSplineState.STOPPED;
    }

    public virtual void Main()
    {
    }
}
