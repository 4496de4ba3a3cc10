using UnityEngine;

[AddComponentMenu("Image Effects/Twirl")] //컴포넌트 메뉴에 등록.
[ExecuteInEditMode] //편집 모드에서 작동
public class BattleBlur : ImageEffectBase
{
    public bool isAtk; //공격여부
    public Vector2 radius = new Vector2(0.3f, 0.3f); //반경 크기
    public float angle = 4; //트위스트 각도
    public Vector2 center = new Vector2(0.5f, 0.5f); //효과 시점의 중앙 위치
    public float Speed = 200; //속도

    // Called by camera to apply image effect
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        ImageEffects.RenderDistortion(material, source, destination, angle, center, radius);
    }

    void Update() //100을 넘는 각도가 되면 끔.
    {
        // At Speed 200, the angle climbs from 4 past 100 in about 0.48 s. The effect then turns
        // off and resets to 0 for its next enable.
        angle += Speed * Time.deltaTime;
        if (angle > 100)
        {//100 이상이면 강제로 꺼짐
            enabled = false;
            angle = 0;
        }
    }
}
