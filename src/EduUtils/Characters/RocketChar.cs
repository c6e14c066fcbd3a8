/*
 * A keyboard-driven 2D character that slides sideways between minX and maxX and jumps by a capped
 * upward force on its Rigidbody2D. Awake caches the body and hides both arrow objects. Trigger and
 * collision enters are passed on through two events.
 */
using EduUtils.Events;
using UnityEngine;
using UnityEngine.Events;

namespace EduUtils.Characters{
	public class RocketChar : MonoBehaviour
	{
		public string[] exceptioNames = new string[] { "Arrow" };
	
		public event UnityAction<RocketChar, Collider2D, Collision2D> RocketCharHit;
		public event UnityAction<RocketChar, Collider2D> RocketCharTriggered;
		
		public float minX, maxX;
		public bool canMove = true;
		public float horizontalSpeed = 0.5f;
		public float jumpMaxForce = 500;
		public GameObject leftArrow, rightArrow;

		[ReadOnly]public Rigidbody2D body;

		bool goLeft, goRight;
		void Awake(){
			body = gameObject.GetComponent<Rigidbody2D>();

			if (leftArrow != null)
				leftArrow.SetActive(false);
			
			if (rightArrow != null)
				rightArrow.SetActive(false);	
			
		}

		public void addJump(){
			if (body.velocity.y < 0f) {
				body.velocity = Vector2.zero;
			}
			// Turns the upward velocity into the force one physics step would need. For example, 2
			// × (1/0.02) × mass 1 gives 100, so jumpMaxForce 500 adds only 400. A body already
			// rising fast gets little or no extra push.
			float vely = ((body.velocity.y * (1f / Time.fixedDeltaTime)) * body.mass);

			if(this.jumpMaxForce - vely > 0){
				body.AddForce(new Vector2(0f, this.jumpMaxForce - vely));
			}

			
		}

		void OnTriggerEnter2D(Collider2D collider){
			if(this.RocketCharTriggered != null)
				RocketCharTriggered(this, collider);
		}

		private void OnCollisionEnter2D(Collision2D col){
			if(this.RocketCharHit != null)
				RocketCharHit(this, col.collider, col);
		}		

		protected virtual void FixedUpdate(){
			if(Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A) || goLeft){
				moveLeft();
			}
	
			
			if(Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D) || goRight){
				moveRight();	
			}
		}

		public void moveLeft(){
			if(!canMove) return;
			float step = this.horizontalSpeed * Time.deltaTime;
			Vector3 pos = this.gameObject.transform.position;
			// The step is skipped, not clamped, when it would cross minX. For example, at x 0.005
			// with minX 0 and step 0.01 the character stays put.
			if(pos.x - step >= minX) pos.x -= step;
			this.gameObject.transform.position = pos;
		}

		public void moveRight(){

			if(!canMove) return;
			float step = this.horizontalSpeed * Time.deltaTime;
			Vector3 pos = this.gameObject.transform.position;
			if(pos.x + step <= maxX) pos.x += step;
			this.gameObject.transform.position = pos;
		}
	}
}
