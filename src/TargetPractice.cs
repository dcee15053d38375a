/*
 * Subtracts each hit's damage from hp and raises dmgEvent, or dieEvent once hp reaches zero. Two
 * seconds later it raises revEvent and restores hp.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class TargetPractice : MonoBehaviour {
	private Damagable dam;

	private float maxHP = 100f;

	private bool dead;

	public float hp = 100f;

	public UnityEvent dmgEvent;

	public UnityEvent dieEvent;

	public UnityEvent revEvent;

	private void Start() {
		dam = GetComponent<Damagable>();
		dam.damageAction += takeDamage;
		// The starting hp set in the inspector becomes the value restored on revival.
		maxHP = hp;
	}

	private void takeDamage(DamageData data) {
		// Damage is ignored while dead. For example, with hp 100, four hits of 30 leave 70, 40 and
		// 10, then −20, which triggers Die.
		if (!dead) {
			hp -= data.damage;
			if (hp <= 0f) {
				Die();
			}
			else {
				dmgEvent.Invoke();
			}
		}
	}

	private void Die() {
		dead = true;
		dieEvent.Invoke();
		StartCoroutine(Ressurect());
	}

	private IEnumerator Ressurect() {
		yield return new WaitForSeconds(2f);
		revEvent.Invoke();
		hp = maxHP;
		dead = false;
	}
}
