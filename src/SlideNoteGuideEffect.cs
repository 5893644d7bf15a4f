/*
 * Draws a guide along a slide note as a translucent strip between two points with forty looping
 * particles moving along it. Textures and shaders are static, so LoadResource must run before any
 * effect is created, and Release only drops those references. An effect is built empty by
 * Create(parent) and filled by CreateParticle, or built and filled at once by Create(pos1, pos2,
 * height). It animates only when UpdateEvent is called, since the component has no Update of its
 * own.
 */
using UnityEngine;
using Live;
using Project;

public class SlideNoteGuideEffect : MonoBehaviour ,LiveImpl {

    private MeshParticle baseSprite;
    private MeshParticle particle;

    private GameObject baseObject;
    private GameObject starObject;

    private static Texture texBase;
    private static Texture texStar;
    //--------------------------------------------------------
    private static Shader m_baseShader;
    private static Shader m_particleShader;

    //--------------------------------------------------------
    public static void LoadResource() {
        texBase = GraphicsControl.LoadLiveTexture("base");
        texStar = GraphicsControl.LoadLiveTexture("star");
        m_baseShader = LiveSpriteShader.GetShader( LiveSpriteShader.Type.EffectBase);
        m_particleShader = LiveSpriteShader.GetShader( LiveSpriteShader.Type.Particle );

    }
    public static void Release() {
        texBase = null;
        texStar = null;
        m_baseShader = null;
        m_particleShader = null;
    }
    /// <summary>
    /// Builds the two child sprites under parent, but no particles exist until CreateParticle is
    /// called.
    /// </summary>
    public static SlideNoteGuideEffect Create(GameObject parent) {
        GameObject obj = new GameObject("SlideNoteGuideControl");
        obj.transform.SetParent(parent.transform);
        obj.transform.position = Vector3.zero;
        SlideNoteGuideEffect component = obj.AddComponent<SlideNoteGuideEffect>();
        component.Init();
        return component;
    }
    public void ActiveControl(bool isActive) {
        gameObject.ActiveControl(isActive);
    }
    public void Dispose() {
        gameObject.Dispose();
    }
    /// <summary>
    /// Unlike Create(parent), the object has no parent, its particles are made immediately, and the
    /// GameObject is returned rather than the component.
    /// </summary>
    public static GameObject Create(Vector3 pos1, Vector3 pos2, float height) {
        GameObject control = new GameObject("SlideNoteGuideControl");

        control.transform.position = Vector3.zero;
        SlideNoteGuideEffect component = control.AddComponent<SlideNoteGuideEffect>();
        component.MakeParticle( pos1, pos2, height );

        return control;
    }
    //--------------------------------------------------------
    public void UpdateEvent() {
        // The null checks cover a component whose Init has not run yet.
        if(baseSprite!=null) { baseSprite.update( Time.deltaTime ); }
        if (particle != null) { particle.update( Time.deltaTime ); }
    }
    private void MakeParticle(Vector3 pos1,Vector3 pos2,float height) {
        Init();
        CreateParticle( pos1, pos2, height );
    }
    private void Init()
    {
        {
            baseObject = new GameObject( "SlideNoteGuideBase" );
            baseObject.transform.position = Vector3.zero;
            baseObject.transform.SetParent( transform, true );
            baseSprite = baseObject.AddComponent<MeshParticle>();

            baseSprite.SetTexture( texBase );
            baseSprite.SetShader( m_baseShader );
        }
        {
            starObject= new GameObject( "SlideNoteGuideStar" );
            particle = starObject.AddComponent<MeshParticle>();
            particle.transform.SetParent( transform, true );

            particle.SetTexture( texStar );
            particle.SetShader( m_particleShader );
        }
    }
    public void CreateParticle(Vector3 pos1, Vector3 pos2,float height)
    {
        // Both sprites are cleared first, so a repeated call starts from an empty set.
        baseSprite.Clear();
        particle.Clear();

        // The quaternion rotates by the line's angle about Z, so normalY is the unit direction
        // from pos1 to pos2 and normal is perpendicular to it. For pos1 (0,0) and pos2 (1,1), rot
        // is -45 and normalY is about (0.71,0.71). The strip is as long as the distance and as
        // tall as height.
        float rot = -Mathf.Atan2( pos2.y - pos1.y, pos2.x - pos1.x )*Mathf.Rad2Deg;
        Vector3 pos = (pos1 + pos2)/2;
        Vector3 size = new Vector2( Vector2.Distance( pos1, pos2 ), height );

        Vector3 normal = Quaternion.AngleAxis( rot, new Vector3( 0, 0, -1 ) )* new Vector2( 0, 1 );
        Vector3 normalY = Quaternion.AngleAxis( rot, new Vector3( 0, 0, -1 ) ) * new Vector2( 1, 0 );

        MeshParticleInfo info =  baseSprite.Add( new MeshParticleInfo() );
        info.SetSize( size );
        info.SetPos( pos + new Vector3( 0, 0, 0.1f ) );
        info.SetRot( rot );
        info.SetColor( new Color( 1, 1, 1, 0.75f ) );
        info.UpdateSet( 0 );

        //ラインに粉末
        {
            // Each particle starts at a random offset across the strip and travels from pos1 to
            // pos2, inset by half its start size at each end. With height 30, the size shrinks
            // from 10 to 5, and the offset is (random - 0.5) * 25, within ±12.5.
            for (int i = 0; i < 40; ++i) {
                info = particle.Add( new MeshParticleInfoEx() );

                float size2 = height/3;
                float size3 = height/6;
                // Each colour channel is jittered to between 0.85 and 1.15, and alpha fades from 1
                // to 0.3.
                float rrr = 1+Random.value*0.3f-0.15f;
                float ggg = 1+Random.value*0.3f-0.15f;
                float bbb = 1+Random.value*0.3f-0.15f;

                float const1 = (Random.value-0.5f)*(height-size2/2);
                float const2 = Random.value*360;


                info.SetPos( pos1 + normal * const1 + normalY * size2/2 ,pos2+normal * const1 - normalY * size2/2);
                info.SetSize( new Vector2( size2, size2 ),new Vector2(size3,size3)  );
                // Particles spin one full turn in the positive direction when moving right and in
                // the negative direction otherwise.
                if (pos1.x < pos2.x) {
                    info.SetRot( const2, const2 + 360 );
                }
                else {
                    info.SetRot( const2, const2 - 360 );
                }

                info.SetColor( new Color( rrr, ggg, bbb, 1 ), new Color( rrr, ggg, bbb, 0.3f ) );

                info.SetTime( Random.value * 1, 1 );
                info.isLoop = true;
                info.UpdateAdd( 0 );
            }
        }
    }


    //--------------------------------------------------------
    class MeshParticleInfoEx : MeshParticleInfo
    {
        /// <summary>
        /// After the base update, RGB is multiplied by ((1.15 - percent) * 2) cubed, floored at 1.
        /// At percent 0 the factor is about 12.2, and from 0.65 onward it stays at 1, so particles
        /// flare bright early and settle to normal colour.
        /// </summary>
        protected override void Update( float percent )
        {
            base.Update( percent );
            float col = (1.15f-percent)*2;
            col = col*col*col;
            if(col<1) { col = 1; }
            nowColor *= new Color( col, col, col, 1 );
        }
    }
}
