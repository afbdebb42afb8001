/*
 * Controls one level item, either a draggable shape (type 1) or a hole (type 2), from spawn to
 * match. Game fills its fields and calls InitItem, which places it, picks its sprite, plays a
 * scale-in and then starts an endless back-and-forth tween. Shapes answer pointer events: a press
 * plays a sound, a drag kills the tween and follows the pointer, and a release without a match
 * puts the shape back at originPos and restarts its motion. Touching a hole with the same shape,
 * color and size while dragged snaps the shape onto it, destroys the hole and raises
 * Game.ShowTime, which spawns the next step.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
[RequireComponent(typeof(Rigidbody2D))]
public class DragItem : MonoBehaviour,IBeginDragHandler, IDragHandler, IEndDragHandler,IPointerDownHandler
{
    public Vector3 originPos;//初始位置
    /// <summary>
    /// Once set, OnPointerDown, OnBeginDrag, OnDrag and OnEndDrag all skip their work for this
    /// item.
    /// </summary>
    bool fit;//图形入洞标记
    /// <summary>
    /// True only from a begin-drag that passed its checks until the drag ends; the match test
    /// requires it, so a hole drifting into a resting shape does not count.
    /// </summary>
    bool isPressing;//按钮是否被按下

    public int type; //当前物体的类型 1和2
    public int shape;//图形形状
    public int shapeColor;//图形色号
    public float size;//图形大小
    public int dir;//图形移动方向
    public Vector2 pos;//图形产生位置
    public int ShowTime;//在第ShowTime步生成该图形

    /// <summary>
    /// Becomes true only when the InitItem scale-in finishes, so a shape cannot be grabbed while it
    /// is still growing in.
    /// </summary>
    public bool canPress;//点击按钮使得gameobject可以被拖动

    private void OnEnable()
    {

    }
    //按下时产生音效
    public void OnPointerDown(PointerEventData eventData)
    {
        if (type!=1)
        {
            return;
        }
        if (!fit&&canPress)
        {
            // The sound key joins the color and shape numbers, e.g. shapeColor 3 and shape 2 give
            // "32".
            SoundManager.instance.PlaySound(shapeColor.ToString() + shape.ToString());//色号加图形编号
        }     
    }
    //开始拖动，GameObejct被拖动置为初始状态
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (type != 1)
        {
            return;
        }

        if (!fit&&canPress)
        {
            isPressing = true;//按钮声明为按下
            // OnEndDrag starts a fresh loop through Move, so killing the old tween here keeps two
            // loops from running on one transform.
            transform.DOKill();//杀死所有Dotween
            transform.position = Input.mousePosition; //鼠标位置即为物体位置
            //游戏开始暂停，开始移动
            Game.instance.isMovePausing = false;//游戏不再暂停
            Game.instance.GoOnAllMove();//开始运动
            Destroy(Game.instance.guide);//摧毁提示

      }
    }

    //正在拖动，GameObject以鼠标的位置为准
    public void OnDrag(PointerEventData eventData)
    {
        if (type != 1)
        {
            return;
        }

        if (!fit&&isPressing)
        {
            transform.position = Input.mousePosition;//移动
            // Resetting the idle timer on each drag frame keeps Game.Update from pausing and
            // hinting mid-drag.
            Game.instance.timer = 0;

        }

    }
    //结束拖动，判定是否应该入洞，否则就应该返回原位并继续移动
    public void OnEndDrag(PointerEventData eventData)
    {
        if (type != 1)
        {
            return;
        }

        if (!fit&&isPressing)
        {
            // No match: return to the spawn spot and restart the loop from there, since the move
            // tweens measure offsets from the current position.
            transform.localPosition = originPos;
            Game.instance.timer = 0;
            Move();
        }
        isPressing = false;//声明按钮非按下
    }

    //移动方向分为四种，-X,-Y,X,Y
    public void Move()
    {
        // The dir codes come from Game.SetItem: 1 and -1 move along X by ±850, 2 and -2 along Y by
        // ±450, and 0 stays still.
        if (dir == 0)
        {
            return;
        }
        else if (dir == 1)
        {
            MoveHorizontalAni(850);
        }
        else if (dir == -1)
        {
            MoveHorizontalAni(-850);
        }
        else if (dir == 2)
        {
            MoveVerticalAni(450);
        }
        else if (dir == -2)
        {
            MoveVerticalAni(-450);
        }
    }


    //暂停移动
    public void PauseMove()
    {
        transform.DOPause();
    }
    //继续移动
    public void GoOnMove()
    {
      transform.DOPlay();
    }

    //横向方向移动
    public void MoveHorizontalAni(int dis)
    {
        // Tweens out by dis over 3 seconds, back over 3 seconds, then calls itself for an endless
        // ping-pong; the return leg reads the position after the first leg, so it ends where the
        // cycle began, e.g. x 0 → 850 → 0.
        transform.DOLocalMoveX(transform.localPosition.x + dis, 3).SetEase(Ease.InOutQuad).OnComplete(() => {
            transform.DOLocalMoveX(transform.localPosition.x - dis, 3).SetEase(Ease.InOutQuad).OnComplete(() => {
                MoveHorizontalAni(dis);
            });
        });
    }
    //纵向移动
    public void MoveVerticalAni(int dis)
    {
        transform.DOLocalMoveY(transform.localPosition.y + dis, 3).SetEase(Ease.InOutQuad).OnComplete(() => {
            transform.DOLocalMoveY(transform.localPosition.y - dis, 3).SetEase(Ease.InOutQuad).OnComplete(() => {
                MoveVerticalAni(dis);
            });
        });
    }

    //初始化位置，大小，图片
    public void  InitItem()
    {
        SetPosition();
        SetSprite();
        // Scale goes from 0.6·type·size up to 0.75·type and back over one second; a shape of size
        // 0.8 runs 0.48 → 0.75 → 0.48, while holes (type 2) are twice as large.
        transform.localScale = Vector3.one * 0.6f*type*size;//先给个小的
        transform.DOScale(Vector3.one * 0.75f*type, 0.5f).OnComplete(() => {
            transform.DOScale(Vector3.one * 0.6f * type*size, 0.5f).OnComplete(() => {

                canPress = true;
                Move();//初始化之后执行动画
            });
        });
    }

    //确定位置
    void SetPosition()
    {
        // Grid to local position: Set_x gives -900 + 450·x and Set_y gives -450 + 450·y, so pos
        // (2,1) lands at (0,0) and pos (0,0) at (-900,-450).
        transform.localPosition = new Vector3(Set_x( pos.x), Set_y(pos.y),0);
        originPos = transform.localPosition;
    }
    void SetSprite()
    {
        if (type == 1)
        {
            switch (shape)
            {
                case 1:
                    // shapeColor counts from 1, so color 1 picks element 0; shape codes 1 to 6
                    // choose the array, and any other code leaves the prefab's sprite.
                    GetComponent<Image>().sprite = Game.instance.triangles[shapeColor - 1];
                    break;
                case 2:
                    GetComponent<Image>().sprite = Game.instance.circles[shapeColor - 1];
                    break;
                case 3:
                    GetComponent<Image>().sprite = Game.instance.squares[shapeColor - 1];
                    break;
                case 4:
                    GetComponent<Image>().sprite = Game.instance.pentagons[shapeColor - 1];
                    break;
                case 5:
                    GetComponent<Image>().sprite = Game.instance.rectangle[shapeColor - 1];
                    break;
                case 6:
                    GetComponent<Image>().sprite = Game.instance.ovals[shapeColor - 1];
                    break;
            }
        }
        if (type == 2)
        {
            switch (shape)
            {
                case 1:
                    GetComponent<Image>().sprite = Game.instance.trianglesHole[shapeColor - 1];
                    break;
                case 2:
                    GetComponent<Image>().sprite = Game.instance.circlesHole[shapeColor - 1];
                    break;
                case 3:
                    GetComponent<Image>().sprite = Game.instance.squaresHole[shapeColor - 1];
                    break;
                case 4:
                    GetComponent<Image>().sprite = Game.instance.pentagonsHole[shapeColor - 1];
                    break;
                case 5:
                    GetComponent<Image>().sprite = Game.instance.rectangleHole[shapeColor - 1];
                    break;
                case 6:
                    GetComponent<Image>().sprite = Game.instance.ovalsHole[shapeColor - 1];
                    break;
            }
        }
    }
    float Set_x(float index)
    {
        return -900 + index * 450;
    }
    float Set_y(float index)
    {
        return -450 + index * 450;
    }
    //入洞判定
    private void OnTriggerEnter2D(Collider2D collision)
    {
        //下面这种写法表示必须由shape触发hole的碰撞
        if (type == 2)
        {
            // Only shapes run the match test, so each match is handled once, from the shape's
            // side.
            return;
        }
        else
        {

        if (collision.GetComponent<DragItem>().type != this.type
           && collision.GetComponent<DragItem>().shapeColor == this.shapeColor
           && collision.GetComponent<DragItem>().shape == this.shape
           && collision.GetComponent<DragItem>().size == this.size&&isPressing)//此为tip：检测到碰撞的必须类型不同!
        {
                    SoundManager.instance.PlaySound("match");

                    Game.instance.timer = 0;

                    // Reparenting to bgRoot takes the shape out of shapeRoot, which lets
                    // Game.SetLevel see that root empty, while Game.ClearRoot still removes it
                    // later.
                    transform.SetParent(Game.instance.bgRoot.transform);//一入洞就调整父节点
                    this.gameObject.transform.position = collision.transform.position;//移动至扫描与其碰撞的洞的位置
                    fit = true;//入洞
                    GetComponent<CircleCollider2D>().enabled = false; //Circle碰撞体失活
                    transform.DOKill();//结束移动动画
                    Destroy(collision.gameObject);//删除相应的洞
                    // After the one-second grow to scale 15, ShowTime is raised; its setter runs
                    // Game.SetLevel, which spawns the next step or ends the level.
                    this.gameObject.transform.DOScale(Vector3.one * 15, 1f).SetEase(Ease.InQuart).OnComplete(() => {
                        Game.instance.ShowTime += 1;
                        if (GameManager.instance.CurrentLevelType == LevelType.Level_2)//Level_2的时候让他隐形
                        {
                            gameObject.GetComponent<Image>().DOColor(new Color(1, 1, 1, 0), 0.7f).SetEase(Ease.OutCubic).SetDelay(0.3f);
                        }  
                    });
                }
              }
    }
}
