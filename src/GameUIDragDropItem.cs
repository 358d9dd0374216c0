/*
 * Extends NGUI's drag-and-drop item with callbacks at drag start, on each move, on release and
 * after moving back, plus an animated return to the parent's local origin. IsUsing blocks all drag
 * handling. The collision flag set through IsCollision freezes moves and skips both the return and
 * the base release until the next release clears it. Start caches sibling, parent and child
 * components for other code to read through the Self* properties.
 */
using UnityEngine;

/// <summary>
///  GameUIDragDropItem.cs
///  自定义的DagDropItem用于替换NGUI默认的DragDropItem
/// </summary>
public class GameUIDragDropItem : UIDragDropItem
{
    public System.Action<GameUIDragDropItem> onDragDropItemStart;//拖动开始
    public System.Action<GameUIDragDropItem> onDragDropItem;//拖动时
    public System.Action<GameUIDragDropItem> onDragDropItemRelease;//拖动结束
    public System.Action<GameUIDragDropItem> onDragDropItemMoveBack;//物品移回原位时

    public GameItemId mItemId;

    private bool mIsCollision;//检查是否是碰撞引发拖动恢复

    public bool isChangeScale;//拖动时是否改变缩放

    public bool isAutoMoveback = true;

    public Vector3 targetScale = Vector3.one*1.1f;//目标缩放到大小


    public bool isNeedOffSetPos = false;//是否按照位置偏移

    public Vector3 offSetLocalPos;//位置偏移向量

    protected Camera mUICamera;//UI处理摄像机

    private GameUIChangeWidgetDepth selfChangeUIDepth;//改变UI深度脚本

    public UISlider selfEffectUISlicder;//开启特效时使用的进度条
    private UIPlayTween selfUIPlayTween;//引用的UIPlayTween组件
    private ParticleSystem selfParticleSystem;//引用的粒子特效
    private UISprite selfUISprite;//UISprite组件


    #region GameClinic
    public GameObject childEffectObj;//Clinic拖动时显示的效果
    private GameClinicPlayToolEffect selfPlayToolEffect;//引用的玩具效果播放器
    private GameClinicTipController selfToolTipController;//引用指示player操作的指示器

    public bool IsCompleted
    {
        get;
        set;
    }

    public bool IsUsing
    {
        get;
        set;
    }

    public bool IsBackImmediately
    {
        get;
        set;
    }
    #endregion

    // Use this for initialization
    void Start()
    {
        //首先调用父类的Start避免父类Start还没执行完眼科模块游戏开始进行卡死
        base.Start();
        mParent = mTrans.parent;
        // Searches this object and its ancestors; the camera is used only when isNeedOffSetPos is
        // set.
        mUICamera = transform.GetComponentInParent<Camera>();
        //改变UI深度脚本初始化
        selfChangeUIDepth = transform.GetComponent<GameUIChangeWidgetDepth>();
        //获取UI播放动画组件
        selfUIPlayTween = transform.GetComponentInParent<UIPlayTween>();
        //获取UI特效粒子
        selfParticleSystem = transform.GetComponentInChildren<ParticleSystem>();
        //获取UISprite组件
        selfUISprite = transform.GetComponent<UISprite>();

        //脚本挂载对象和UIPlayTween对象
        selfPlayToolEffect = transform.GetComponent<GameClinicPlayToolEffect>();
        selfToolTipController = transform.GetComponent<GameClinicTipController>();
    }

    void Update()
    {
        base.Update();
    }

    protected override void OnDragDropStart()
    {
        // While IsUsing is set, start, move and release are all ignored.
        if (IsUsing)
        {
            return;
        }
        mIsCollision = false;
        if (onDragDropItemStart != null)
        {
            onDragDropItemStart(this);
        }

        // The start callback may end the drag, e.g. through ForceResume, in which case the base
        // start is skipped.
        if (mDragging)
        {
            base.OnDragDropStart();

        }
    }

    protected override void OnDragDropMove(Vector2 delta)
    {
        if (IsUsing)
        {
            return;
        }
        if (!mIsCollision)
        {
            base.OnDragDropMove(delta);
            if (onDragDropItem != null)
            {
                onDragDropItem(this);
            }

            if (isNeedOffSetPos)
            {
                // Puts the item under the touch point, then shifts it by offSetLocalPos in the
                // item's own local space, using the position just set.
                Vector3 screenPos = new Vector3(UICamera.currentTouch.pos.x, UICamera.currentTouch.pos.y, 0.0f);
                mTrans.position = mUICamera.ScreenToWorldPoint(screenPos);
                mTrans.position = mTrans.TransformPoint(offSetLocalPos);
            }
        }
    }


    /// <summary>
    /// 拖动物体恢复位置
    /// </summary>
    public bool IsCollision
    {
        set
        {
            mIsCollision = value;
        }
    }

    /// <summary>
    /// 强制恢复拖动开始状态
    /// </summary>
    public void ForceResume()
    {
        // Calls the base release directly, so the release callback and the move-back in this class
        // are skipped.
        mDragging = false;
        if (!mIsCollision)
            base.OnDragDropRelease(null);
    }

    public void StopDraging()
    {
        // IsUsing is cleared first, otherwise OnDragDropRelease would return at once.
        IsUsing = false;
        mDragging = false;
        // Releasing onto the parent gives a non-null surface, so the auto move-back runs.
        OnDragDropRelease(mTrans.parent.gameObject);
    }

    /// <summary>
    /// 停止拖动
    /// </summary>
    /// <param name="surface"></param>
    protected override void OnDragDropRelease(GameObject surface)
    {
        if (IsUsing)
        {
            return;
        }
        // A null surface, a collision or isAutoMoveback being off skips the return animation.
        if (surface != null && !mIsCollision && isAutoMoveback)
        {
            if (IsBackImmediately == true)
            {
                // Immediate mode snaps to the origin and grows from 0.1 to full scale over 0.3 s,
                // firing the move-back callback right away.
                gameObject.transform.localPosition = Vector3.zero;
                gameObject.transform.localScale = Vector3.one * 0.1f;
                iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
                OnMoveBack();
            }
            else
            {
                gameObject.transform.localScale = Vector3.one;
                // Slides to the local origin in 0.2 s; iTween calls OnMoveBack by name when the
                // tween completes.
                iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(0, 0, 0), "islocal", true, "time", 0.2f, "easetype", iTween.EaseType.easeOutQuad, "oncomplete", "OnMoveBack"));
            }

        }

        if (onDragDropItemRelease != null)
        {
            onDragDropItemRelease(this);
        }


        // On a collision, the base release is skipped too.
        if (!mIsCollision)
        {
            base.OnDragDropRelease(surface);
        }

        // Cleared after use, so a collision affects only the release that follows it.
        mIsCollision = false;
    }




    private void OnMoveBack()
    {
        if (onDragDropItemMoveBack != null)
        {
            onDragDropItemMoveBack(this);
        }
    }

    /// <summary>
    /// 获取改变UI深度脚本
    /// </summary>
    public GameUIChangeWidgetDepth SelfChangeUIDepth
    {
        get { return selfChangeUIDepth; }
    }

    public UISlider SelfUISlider
    {
        get { return selfEffectUISlicder; }
    }

    public UIPlayTween SelfUIPlayTween
    {
        get { return selfUIPlayTween; }
    }

    public ParticleSystem SelfParticleSystem
    {
        get { return selfParticleSystem; }
    }

    public UISprite SelfUISprite
    {
        get { return selfUISprite; }
    }

    public GameClinicPlayToolEffect SelfPlayToolEffect
    {
        get { return selfPlayToolEffect; }
    }

    public GameClinicTipController SelfToolTipController
    {
        get { return selfToolTipController; }
    }
}
