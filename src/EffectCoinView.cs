/*
 * Effect view that, after the base linking and placement, shows the entity's coin count as text,
 * e.g. 25 becomes "+25".
 */
using Entitas;
using UnityEngine;
using UnityEngine.UI;

public class EffectCoinView : EffectView
{
    public TextMesh CoinTextMesh;

    public override void Link(IEntity entity, IContext context)
    {
        base.Link(entity,context);
        RenderEntity renderEntity = (RenderEntity) entity;

        CoinTextMesh.text = string.Format("+{0}", renderEntity.itemCoin.number);
    }
}
