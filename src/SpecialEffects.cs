/*
 * Spawns particle prefabs at the given positions, reached through the static Instance. GlassBreak
 * goes through instantiate, which schedules the clone's destruction; every other effect goes
 * through instantiateWithAutoDestroy, which adds a ShopEffectIssue component and schedules no
 * Destroy itself. Both helpers spawn with identity rotation and return the new instance.
 */
using UnityEngine;

public class SpecialEffects : MonoBehaviour {
	
	public static SpecialEffects Instance;
	
	public ParticleSystem	glassBreakEffect;
	public ParticleSystem	toyDestroyedEffect;
	public ParticleSystem	clawDestroyedEffect;
	public ParticleSystem	clawFixedEffect;
	public ParticleSystem	portalTeleportEffect;
	public ParticleSystem	basketEffect1;
	public ParticleSystem	basketEffect2;
	public ParticleSystem	basketEffect3;
	public ParticleSystem	basketEffect4;
	public ParticleSystem	cannonEffect;
	public ParticleSystem	PUBombEffect;
	public ParticleSystem	resultEffect;
	public ParticleSystem	waterEffect;
	public ParticleSystem	starsResultEffect;
	
	void Awake (){
		Instance = this;
	}

	public void GlassBreak(Vector3 position){
		instantiate(glassBreakEffect,position);
	}
	
	public void ToyDestroyed(Vector3 position){
		instantiateWithAutoDestroy(toyDestroyedEffect,position);
	}
	
	public void ClawDestroyed(Vector3 position){
		instantiateWithAutoDestroy(clawDestroyedEffect,position);
	}
	
	public void ClawFixed(Vector3 position){
		instantiateWithAutoDestroy(clawFixedEffect,position);
	}
	
	public void PortalTeleport(Vector3 position){
		instantiateWithAutoDestroy(portalTeleportEffect,position);
	}
	
	public void Basket1(Vector3 position){
		instantiateWithAutoDestroy(basketEffect1,position);
	}
	
	public void Basket2(Vector3 position){
		instantiateWithAutoDestroy(basketEffect2,position);
	}
	
	public void Basket3(Vector3 position){
		instantiateWithAutoDestroy(basketEffect3,position);
	}
	
	public void Basket4(Vector3 position){
		instantiateWithAutoDestroy(basketEffect4,position);
	}

	/// <summary>
	/// The clone gets no parent, so EffectPos's local position and rotation are used as world
	/// values. The effect lines up with EffectPos only if its parent's transform is the identity.
	/// </summary>
	public void Cannon(GameObject EffectPos){
		ParticleSystem _effect = instantiateWithAutoDestroy(cannonEffect,EffectPos.transform.localPosition);
		// Set after spawning, replacing the identity rotation the helper used.
		_effect.transform.rotation = EffectPos.transform.localRotation;
	}
	
	public void PUBomb(Vector3 position){
		instantiateWithAutoDestroy(PUBombEffect,position);
	}
	
	public void Result(Vector3 position){
		instantiateWithAutoDestroy(resultEffect,position);
	}
	
	public void Water(Vector3 position){
		instantiateWithAutoDestroy(waterEffect,position);
	}
	
	public void StarsResult(Vector3 position){
		instantiateWithAutoDestroy(starsResultEffect,position);
	}

    private ParticleSystem instantiate(ParticleSystem prefab, Vector3 position)
    {
        ParticleSystem ParticleEffect = Instantiate(prefab, position, Quaternion.identity);
        // The delay equals the prefab's start lifetime setting: with 1.5, the clone is destroyed
        // 1.5 s after it spawns.
        Destroy(ParticleEffect.gameObject, ParticleEffect.startLifetime);
        return ParticleEffect;
    }

    private ParticleSystem instantiateWithAutoDestroy(ParticleSystem prefab, Vector3 position)
    {
        ParticleSystem Effect = Instantiate(prefab, position, Quaternion.identity);
        // The component is added to the new clone, not to the prefab.
        Effect.gameObject.AddComponent<ShopEffectIssue>().skippedFirstEvent = true; 
		// script is here, for shop stuff - when the shop is loaded, there is a strange play event for particles when the objects are instantiated (shop bug)
        return Effect;
    }
}
