/*
 * Draws a sprite stretched between two pod entities whose IDs come from the entity's electric
 * component. Link caches both pod positions and lays out the sprite once. Update then looks the
 * pods up in the stored context every frame and lays out again only when either position moved.
 * setPosition anchors the view at pod 1 and rotates the sprite child along the pod line. It also
 * sets the sprite's width to the pod distance and centres it halfway between the pods.
 */
using Entitas;
using UnityEngine;
using UnityEngine.UI;
using iSlash;

public class ElectricView : MonoBehaviour, IView, IGameDestroyedListener,
    IGameTeardownListener
{
    /// <summary>
    /// Both fields are stored in Link because Update must look up the pod entities again every
    /// frame.
    /// </summary>
    GameEntity _entity;
    GameContext _context;

    public SpriteRenderer _LineRenderer;

    /// <summary>
    /// Last laid-out positions, compared in Update to skip layout when nothing moved.
    /// </summary>
    Vector2 _pod1Position = Vector2.zero;
    Vector2 _pod2Position = Vector2.zero;
    
    public void Link(IEntity entity, IContext context)
    {
        gameObject.Link(entity, context);
        GameEntity gameEntity = (GameEntity) entity;
        _entity = gameEntity;
        
        gameEntity.AddGameTeardownListener(this);
        gameEntity.AddGameDestroyedListener(this);

        _context = (GameContext) context;
		GameEntity entity1 = _context.GetEntityWithID(_entity.electric.PodComponentID1);
		GameEntity entity2 = _context.GetEntityWithID(_entity.electric.PodComponentID2);

        _pod1Position = entity1.position.Position;
        _pod2Position = entity2.position.Position;

        setPosition();
    }
    
    // Update is called once per frame
    void Update ()
    {
		GameEntity pod1 = _context.GetEntityWithID(_entity.electric.PodComponentID1);
		GameEntity pod2 = _context.GetEntityWithID(_entity.electric.PodComponentID2);
        
        // Unity's Vector2 == compares approximately, so sub-epsilon jitter does not trigger a
        // relayout.
        if (_pod1Position == pod1.position.Position && _pod2Position == pod2.position.Position) {
            return;
        }
        _pod1Position = pod1.position.Position;
        _pod2Position = pod2.position.Position;
        
        setPosition();
    }
    
    private void setPosition()
    {
        // The difference pod1ToSub - pod2Tosub has the direction of pod1 - pod2 with one unit
        // added to its length. Example: pods (0,0) and (4,0) give (-0.5,0) and (4.5,0), a
        // difference of (-5,0). When the pods coincide, the normalized zero vector keeps both
        // points unchanged.
        Vector2 subNormalDistance = (_pod1Position - _pod2Position).normalized * 0.5f;
        
        Vector2 pod1ToSub = _pod1Position + subNormalDistance;
        Vector2 pod2Tosub = _pod2Position - subNormalDistance;
        
        _LineRenderer.gameObject.transform.localRotation =
            Quaternion.Euler(0, 0, SlashMath.Angle2D(1, 0, pod1ToSub.x - pod2Tosub.x, pod1ToSub.y - pod2Tosub.y) + 180);

        transform.SetPositionX(_pod1Position.x);
        transform.SetPositionY(_pod1Position.y);

        float distance = Vector2.Distance(_pod1Position, _pod2Position);
        // Only the width changes, so a sprite drawn in sliced or tiled mode stretches, e.g. pods 4
        // apart give width 4.
        _LineRenderer.size = new Vector2(distance, _LineRenderer.size.y);

        Vector3 pod12d = _pod2Position - _pod1Position;
        // Half the pod-to-pod vector as a local offset puts the sprite's centre at the midpoint,
        // e.g. (2,0) for pods (0,0) and (4,0).
        _LineRenderer.transform.localPosition = new Vector3(pod12d.x / 2, pod12d.y / 2, ZCollection.EffectZ);
    }

    protected void Destroyed()
    {
        // Disabling first stops Update from running during the rest of the frame, before Destroy
        // takes effect.
        enabled = false;
        gameObject.Unlink();
        GameObject.Destroy(this.gameObject);
    }

    public void OnTeardown(GameEntity entity)
    {
        entity.RemoveGameDestroyedListener(this);
        entity.RemoveGameTeardownListener(this);
        Destroyed();
    }

    public void OnDestroyed(GameEntity entity, DestroyType type)
    {
        entity.RemoveGameDestroyedListener(this);
        entity.RemoveGameTeardownListener(this);
        Destroyed();
    }
}
