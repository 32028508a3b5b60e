/*
 * Plays a numbered, frame-by-frame sprite effect and parks the sprite away when done, so one
 * component serves many plays. CreateEffect places the sprite, shows frame 1 and starts the timer.
 * FixedUpdate then steps through frames 2 up to maxFrameCnt, one per frameInterval, and either
 * loops back to frame 1 or schedules DismissEffect.
 */
using UnityEngine;

public class SpriteEffectControl : MonoBehaviour {

    public UISprite sprite_;

    public SimpleTimer frameTimer_;
    private float frameInterval_;                                       // 프레임 간격
    private float addLastTime_;                                         // 이펙트 마지막 추가 시간
    private int frameCnt_;                                              // 프레임 카운트
    private int maxFrameCnt_;                                           // 최대 프레임 카운트
    private string imageName_;                                          // 이미지 이름
    private bool bDestroy_;                                             // 파괴되는지
    private bool bStart_;                                               // 시작되었는지
    private bool bLoop_;                                                // 루프 여부

    private Transform myTransform_;                                     // 자신의 트랜스폼
    /// <summary>
    /// Dismissal moves the sprite here instead of deactivating it, so the component stays ready for
    /// the next CreateEffect.
    /// </summary>
    private Vector3 diePosition_ = new Vector3(2000f, 0f, 0f);          // 사라질 위치
    public System.Text.StringBuilder stringBuilder_ = new System.Text.StringBuilder();

    void Awake() {
        myTransform_ = gameObject.transform;
    }

    public void CreateEffect(Vector3 position, string imageName, int maxFrameCnt, float frameInterval, bool bDestroy = false, float addLastTime = 0f, bool bLoop = false) {
        myTransform_.localPosition = position;
        bStart_ = true;
        bLoop_ = bLoop;

        // The timer is added on first use and restarted on each later one.
        if (frameTimer_ == null) frameTimer_ = gameObject.AddComponent<SimpleTimer>();
        imageName_ = imageName;
        maxFrameCnt_ = maxFrameCnt;
        frameInterval_ = frameInterval;
        bDestroy_ = bDestroy;
        addLastTime_ = addLastTime;
        frameCnt_ = 0;
        stringBuilder_.Remove(0, stringBuilder_.Length);
        sprite_.spriteName = stringBuilder_.AppendFormat("{0}1", imageName_).ToString();
        frameTimer_.Start();
    }

    void FixedUpdate() {
        // bStart_ is checked first, so the timer is never read before the first CreateEffect adds
        // it.
        if (bStart_ && frameTimer_.GetCurrentTime() >= frameInterval_) {
            frameTimer_.Start();

            frameCnt_ ++;
            int nextFrameCnt = frameCnt_ + 1;
            // With maxFrameCnt 3 and image name E, the first two ticks show E2 and E3, and the
            // third tick ends the play. Dismissal follows one interval plus addLastTime_ later, so
            // E3 stays up for two intervals plus addLastTime_.
            if (frameCnt_ >= maxFrameCnt_) {
                if (bLoop_) {
                    frameCnt_ = 0;
                    stringBuilder_.Remove(0, stringBuilder_.Length);
                    sprite_.spriteName = stringBuilder_.AppendFormat("{0}1", imageName_).ToString();
                }
                else {
                    bStart_ = false;
                    Invoke("DismissEffect", frameInterval_ + addLastTime_);
                }
            }
            else {
                stringBuilder_.Remove(0, stringBuilder_.Length);
                sprite_.spriteName = stringBuilder_.AppendFormat("{0}{1}", imageName_, nextFrameCnt).ToString();
            }
        }
    }

    /// <summary>
    /// Public, so it can also cut an effect short; clearing bStart_ stops further frame ticks.
    /// </summary>
    public void DismissEffect() {
        bStart_ = false;
        myTransform_.localPosition = diePosition_;
    }
}
