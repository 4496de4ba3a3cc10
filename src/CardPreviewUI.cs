/*
 * Plays a timed preview of the reward cards. Init binds each handler in cardList to the preview
 * item at the same index and arms the state machine. Each frame, Update either fires an entering
 * step's tweens or counts down m_fAccumSec. The cards drop in showing their fronts, turn edge-on,
 * switch to their backs and turn back to face forward, gather at the origin, and then spread out
 * to each handler's lastPosX. isUpdateAnim gates all of it, so nothing moves before Init or after
 * the finish callback.
 */
using UnityEngine;
using System.Collections.Generic;

using Common;
using Client.Structure;

/// <summary>
/// Runs the preview as a state machine in Update. SHOW_FRONT_ENTER and SHOW_BACK_ENTER last one
/// frame each. The waits are 2.0, 0.2, 0.2, 0.4 and 0.5 seconds, about 3.3 seconds in total before
/// OnFinishCallBack.
/// </summary>
public class CardPreviewUI : MonoBehaviour {

    public delegate void OnFinish();
    public OnFinish OnFinishCallBack;

    private const float SHOW_FRONT_WAIT_SEC = 0.5f;
    private const float SHOW_BACK_WAIT_SEC = 0.3f;

    public List<PreviewCardHandler> cardList;
    public UISprite backCardSrc;

    private bool isUpdateAnim = false;

    private eState m_eState;
    /// <summary>
    /// Seconds left in the current waiting state; every step that starts a wait reloads it before
    /// the state changes.
    /// </summary>
    private float m_fAccumSec;

    public void Init()
    {
        for (int i = 0; i < cardList.Count; i++)
        {
            // Card i takes preview item i, so the preview item list needs at least as many entries
            // as cardList.
            cardList[i].Init(Singleton<UserInfo>.Instance.LiveDungeon.PreviewList.ItemList[i]);
        }

        m_eState = eState.SHOW_FRONT_ENTER;
        backCardSrc.gameObject.SetActive(false);
        // Calling Init again restarts the whole sequence from SHOW_FRONT_ENTER.
        isUpdateAnim = true;
    }

    public void Update()
    {
        if (!isUpdateAnim) { return; }

        float fDeltaTime = Time.deltaTime;

        //	코루틴 양식으로 돌리자니 업데이트량이 너무 적어서 패스.
        switch (m_eState)
        {
            //	등장
            case eState.SHOW_FRONT_ENTER:
                {
                    //	카드부터 내려옴.
                    TweenScale ts = this.gameObject.GetComponent<TweenScale>();
                    ts.ResetToBeginning();
                    ts.PlayForward();

                    for (int i = 0; i < cardList.Count; i++)
                    {
                        PreviewCardHandler cardHandler = cardList[i];
                        cardHandler.itemInfoRoot.SetActive(true);

                        //	아이콘부터 내려오게 함.
                        cardHandler.tweenPos.ResetToBeginning();
                        cardHandler.tweenPos.PlayForward();
                    }

                    m_eState = eState.SHOW_FRONT;
                    // Two seconds for the player to look at the fronts before they turn.
                    m_fAccumSec = 2.0f;
                } break;
            //	잠시 대기 후 확인 시간제공
            case eState.SHOW_FRONT:
                {
                    m_fAccumSec -= fDeltaTime;
                    // Time left over from the frame that crosses zero is dropped: with 0.05 left
                    // and a 0.1 delta, the value reaches -0.05, is reset to 0, and the next state
                    // starts on the next frame.
                    if (0.0f >= m_fAccumSec)
                    {
                        m_fAccumSec = 0.0f;

                        m_eState = eState.SHOW_BACK_ENTER;
                    }
                } break;
            //	앞면 숨기고 회전시키기
            case eState.SHOW_BACK_ENTER:
                {
                    for (int i = 0; i < cardList.Count; i++)
                    {
                        PreviewCardHandler cardHandler = cardList[i];

                        //	카드 회전 시키기
                        cardHandler.tweenRot.ResetToBeginning();
                        // Ninety degrees about Y leaves each card edge-on, so the next state can
                        // switch from front to back while the card is edge-on.
                        cardHandler.tweenRot.to = new Vector3(0.0f, 90.0f, 0.0f);
                        cardHandler.tweenRot.PlayForward();
                    }

                    m_eState = eState.SHOW_BACK;
                    m_fAccumSec = 0.2f;
				} break;
            //	뒤집을 떄 까지 대기
            case eState.SHOW_BACK:
                {
                    m_fAccumSec -= fDeltaTime;
                    if (0.0f >= m_fAccumSec)
                    {
						for (int i = 0; i < cardList.Count; i++)
						{
							PreviewCardHandler cardHandler = cardList[ i ];
							cardHandler.itemInfoRoot.SetActive(false);
							cardHandler.backGround.gameObject.SetActive(true);
							// Each card is set to -90 degrees about Y with its front hidden and
							// background shown, and the rotation tween is then aimed at zero to
							// turn the back into view.
							cardHandler.transform.localRotation = Quaternion.Euler(0.0f, -90.0f, 0.0f);
							cardHandler.tweenRot.ResetToBeginning();        
							cardHandler.tweenRot.to = new Vector3(0.0f, 0.0f, 0.0f);
							cardHandler.tweenRot.PlayForward();
                        }
						// 0.2 seconds for that turn before the cards gather.
						m_fAccumSec = 0.2f;
						m_eState = eState.MOVE_CENTER_ENTER; 
                    }
				} break;
            //	다시 뒤집히고 하나로 치웠다 퍼지는 세레모니
            case eState.MOVE_CENTER_ENTER:
                {
                    m_fAccumSec -= fDeltaTime;
                    if (0.0f >= m_fAccumSec)
                    {
                        for (int i = 0; i < cardList.Count; i++)
                        {
                            PreviewCardHandler cardHandler = cardList[i];
                            // Starting from the current position with no delay makes every card
                            // slide toward the origin at the same moment.
                            cardHandler.tweenPos.from = cardHandler.transform.localPosition;
                            cardHandler.tweenPos.to = Vector3.zero;
                            cardHandler.tweenPos.delay = 0.0f;

                            cardHandler.tweenPos.ResetToBeginning();
                            cardHandler.tweenPos.PlayForward();
                        }

                        m_fAccumSec = 0.4f;
                        m_eState = eState.MOVE_CENTER;
                    }
				} break;
            case eState.MOVE_CENTER:
                {
                    m_fAccumSec -= fDeltaTime;
                    if (0.0f >= m_fAccumSec)
                    {
                        for (int i = 0; i < cardList.Count; i++)
                        {
                            PreviewCardHandler cardHandler = cardList[i];

                            //	좌표 리트레이트 시키기
                            cardHandler.tweenPos.from = Vector3.zero;
                            // Each card spreads back out along x only, to its own lastPosX, with y
                            // and z at zero.
                            cardHandler.tweenPos.to = new Vector3(cardHandler.lastPosX, 0.0f, 0.0f);

                            //	본격 가동.
                            cardHandler.tweenPos.ResetToBeginning();
                            cardHandler.tweenPos.PlayForward();
                        }

                        m_fAccumSec = 0.5f;
                        m_eState = eState.FINISH;
                    }
                } break;
            case eState.FINISH:
                {
                    m_fAccumSec -= fDeltaTime;
                    if (0.0f >= m_fAccumSec)
                    {
                        // OnFinishCallBack must be assigned before the preview reaches FINISH.
                        // Update then stops until Init is called again.
                        OnFinishCallBack();

                        // This is cleared after the callback returns, so an Init call made inside
                        // the callback does not restart the animation.
                        isUpdateAnim = false;
                    }
                } break;
		}
    }		//	void Update( void )

    /// <summary>
    /// Update moves through SHOW_FRONT_ENTER, SHOW_FRONT, SHOW_BACK_ENTER, SHOW_BACK,
    /// MOVE_CENTER_ENTER, MOVE_CENTER and FINISH in that order.
    /// </summary>
    enum eState
    {
        SHOW_FRONT_ENTER,
        SHOW_FRONT,
        SHOW_BACK_HALF,
        SHOW_BACK_ENTER,
        SHOW_BACK,
        MOVE_CENTER_ENTER,
        MOVE_CENTER,
        FINISH,

        NUM_OF_STATE,
    } 
}
