/*
 * Turns a removed piece into a particle burst that flies to a point on the battle UI. Init hides
 * the piece and sizes the particle system from its area and mesh; Start resolves the target in
 * world space and subscribes to battle-state events. For the first second particles just play;
 * then emission stops, every live particle is steered toward the target, and those above its
 * height are killed. When none remain, or when the battle ends, both this object and the piece's
 * object are destroyed.
 */
using UnityEngine;
using iSlash;
using GameFramework.Event;


public class MoveToMoneny : MonoBehaviour
{
    private ParticleSystem par;
    private ParticleSystem.Particle[] arrPar;

    /// <summary>
    /// Stays true until the one-time redirection of particles has run.
    /// </summary>
    public bool isFlag = true;  
    public float Speed = 5.0f; 
    private int arrCount;         
    private float flashTime;
    Vector3 _targetPos;
    RemoveEntityView parent;
    private void Awake()
    {
        isFlag = true; 
    }

    private void Start()
    {
        _targetPos = GameSlash.GameBattleUIForm.PercentPointEffect();
        // The screen point is converted to world space and put on the obstacle depth, the same z
        // the particles are pinned to.
        _targetPos = Camera.main.ScreenToWorldPoint(_targetPos);
        _targetPos.z = ZCollection.ObstcaleZ;
        // Paired with the Unsubscribe in OnDestroy.
        GameSlash.GameEntry.Event.Subscribe(GameStateToUIEvent.EventId, _EventBattleState);
    }

    private void OnDestroy()
    {
        GameSlash.GameEntry.Event.Unsubscribe(GameStateToUIEvent.EventId, _EventBattleState);
    }

    private void _EventBattleState(object sender, GameEventArgs e)
    {
        GameStateToUIEvent _BattleState = (GameStateToUIEvent)e;
        if (_BattleState.State == BattleState.Battle_End)
        {
            Destroy(gameObject);
            Destroy(parent.gameObject);
        }
    }

    void Update()//粒子运动 
    {
        // flashTime is 0 only before its first increment, so particles are pinned to the obstacle
        // depth once, on the first frame.
        if (flashTime == 0) 
        {
            arrCount = par.GetParticles(arrPar);
            for (int i = 0; i < arrCount; i++)
            {
                arrPar[i].position = new Vector3(arrPar[i].position.x, arrPar[i].position.y, ZCollection.ObstcaleZ);
            }
            par.SetParticles(arrPar, arrCount);
        }
        if (flashTime <= 1)//闪烁1秒
        {
            flashTime += Time.deltaTime;
        }
        else
        {
            if (isFlag)
            {
                isFlag = false;
                var em = par.emission;
                em.enabled = false;
                if (par && par.isPlaying)//循环内的粒子改变方向飞行
                {
                    // Each particle keeps its speed but aims at the target, scaled by Speed; e.g.
                    // speed 2 with Speed 5 gives 10 units per second toward the target.
                    arrCount = par.GetParticles(arrPar);
                    for (int i = 0; i < arrCount; i++)
                    {
                        var vector = _targetPos - arrPar[i].position;
                        vector.Normalize();
                        arrPar[i].velocity = arrPar[i].velocity.magnitude * vector * Speed;
                    }
                    par.SetParticles(arrPar, arrCount);
                }
            }
            else
            {
                if (par && par.isPlaying)
                {
                    arrCount = par.GetParticles(arrPar);
                    for (int i = 0; i < arrCount; i++)
                    {
                        // Particles above the target's y get zero remaining lifetime, which kills
                        // them.
                        if (arrPar[i].position.y > _targetPos.y)
                        {
                            arrPar[i].remainingLifetime = 0;
                        }
                    }
                    par.SetParticles(arrPar, arrCount);
                }
            }
            arrCount = par.GetParticles(arrPar);
            // With no particles left the percent effect is refreshed and both objects are
            // destroyed.
            if (arrCount == 0)
            {
                GameSlash.GameBattleUIForm.RefreshPercentEffect(null);
                Destroy(gameObject);
                Destroy(parent.gameObject);
            }
        }
    }

    /// <summary>
    /// Has to run before the first Update, since par, arrPar and parent are only set here.
    /// </summary>
    internal void Init(RemoveEntityView piece)
    {
        piece.gameObject.SetActive(false);
        parent = piece;
        par = GetComponentInChildren<ParticleSystem>();
        float area = SlashMath.PolyArea(parent.ShapeComponent.OriginPoints);
        // The area is truncated to an int before multiplying, with a floor of 5; e.g. area 3.7
        // gives 15 and maxParticles 5, while area 0.5 gives 5 and maxParticles 1.
        int _emitCount = (int)area * 5;
        if (_emitCount < 5)
        {
            _emitCount = 5;
        }
        var m = par.main;
        m.maxParticles = _emitCount / 3;
        m.simulationSpace = UnityEngine.ParticleSystemSimulationSpace.World;
        // Buffer sized to maxParticles so GetParticles can return every live particle.
        arrPar = new ParticleSystem.Particle[par.main.maxParticles];
        var shape = par.shape;
        // Particles spawn from the piece's own mesh, so the burst takes its shape.
        shape.mesh = parent.ShapeComponent.MeshFilter.sharedMesh;
        var mm = par.main.startColor;
        mm.color = Color.white;
        // Sets the start color to white by writing the startColor property through reflection.
        var type = par.main.GetType();
        var pro = type.GetProperty("startColor");
        pro.SetValue(par.main, mm, null);
    }
}
