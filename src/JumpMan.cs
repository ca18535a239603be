/*
 * Moves a grid-bound character one cell at a time: it walks forward, turns by 90 degrees, drops to
 * lower cells, climbs one-block steps and stacks blocks beneath itself, driven by two buttons and
 * the wheel direction. Input handlers and Update call changeState, which tries a turn first and
 * otherwise lets UpdateTargetPosition pick a move by reading World heights at the rounded cell
 * ahead. Each move runs as the Walk animation or a coroutine that clears canUpdateState and sets
 * it again before calling changeState, so held buttons chain moves. Positions are snapped to whole
 * units around each move.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class JumpMan : Character {

	public GameObject follow;
	/// <summary>
	/// Cell that the current Walk step heads for; MoveCharacter ends the step once it is passed.
	/// </summary>
	Vector3 targetPosition;
	/// <summary>
	/// Unit vector from the step's start to targetPosition, set in goToTarget.
	/// </summary>
	Vector3 direction;

	public bool walkButtonDown = false;
	public bool isWalking = false;
	public bool isTurning = false;
	bool jumpButtonDown = false;

	/// <summary>
	/// Pending block drops: set to 1 on a jump press, cleared by changeState when the button is up,
	/// and refilled each stack while the button is held.
	/// </summary>
	public int jumps = 0;

	/// <summary>
	/// Gate cleared while any move runs; changeState and UpdateTargetPosition do nothing while it
	/// is false.
	/// </summary>
	public bool canUpdateState = true;

	/// <summary>
	/// Previous frame's dot product, used to detect when the remaining distance crosses the
	/// footstep thresholds.
	/// </summary>
	float lastDot = 0;

	// Use this for initialization
	void Start() {
		Initialize();
		
		animation["Walk"].wrapMode = WrapMode.Loop;
		animation["Walk"].speed = 2f;
		animation["TurnLeft"].speed = 1.5f;
		animation["TurnRight"].speed = 1.5f;
		
		animation.Play("Idle");

		// With a width of 0.95, characters on neighbouring cells one unit apart are 0.05 apart, so
		// canGoTo only reports overlap for the same cell.
		bounds.size = new Vector3(0.95f, 3f, 0.95f);
		bounds.center = Vector3.up * 1.5f;
	}

	public override void willBecomeActive() {
		base.willBecomeActive();
	}

	public override GameObject followObject() {
		return follow;
	}

	public override void ButtonPressed(bool pressed) {
		jumpButtonDown = pressed;

		if (pressed) {
			// A nonzero count makes UpdateTargetPosition take the DropBlock branch.
			jumps = 1;
			changeState();
		}
	}

	public override void SecondButtonPressed(bool pressed, bool buttonIsDisabled = false) {
		// A disabled button ignores presses, but a release still clears walkButtonDown.
		if ( buttonIsDisabled && pressed ) return;
		
		walkButtonDown = pressed;
		if (pressed) changeState();
	}

	// Update is called once per frame
	void Update() {
		// Runs before the isActive check, so a step already under way still finishes.
		MoveCharacter();
		if ( ! isActive ) return;
		
		if ( canUpdateState ) {
			changeState();
		}
	}
	
	void MoveCharacter() {
		// Movement happens only while Walk plays, which goToTarget starts.
		if (!animation.IsPlaying("Walk")) return;

		// Horizontal speed is 4 units per second; the vertical part is dropped.
		Vector3 move = direction * Time.deltaTime * 4f;
		move.y = 0;
		characterController.Move(move);

		Vector3 currentDirection = targetPosition - transform.position;
		// Stays positive while the target is ahead; once passed, e.g. remaining (0, 0, -0.02)
		// against (0, 0, 1), it is -0.02 and the step ends.
		float dot = Vector3.Dot(currentDirection, direction);

		if (dot <= 0.0f) {
			Vector3 finalMove = targetPosition - transform.position;
			// Snaps exactly onto the target, removing the overshoot from the last frame.
			characterController.Move(finalMove);
			
			canUpdateState = true;
			// Re-enables state and decides again at once, so a held walk button continues into the
			// next cell without a pause.
			changeState();
		} else {
			// Each sound fires once per step, as the remaining distance falls past 0.8 units and
			// then past 0.2 units.
			if (dot <= 0.2f && lastDot > 0.2f) {
				AudioManager.Play("footstep1", false);
			}
			
			if (dot <= 0.8f && lastDot > 0.8f) {
				AudioManager.Play("footstep2", false);
			}

			lastDot = dot;
		}
	}
	
	/// <summary>
	/// Rounds all three coordinates, e.g. 2.97 becomes 3, so cell and height lookups match the
	/// grid.
	/// </summary>
	void resetTransform () {
		Vector3 t = transform.position;
		
		t.x = Mathf.Round(t.x);
		t.z = Mathf.Round(t.z);
		t.y = Mathf.Round(t.y);
		
		transform.position = t;
	}
	
	/// <summary>
	/// Snaps first, then adds the facing vector and rounds x and z back onto the grid.
	/// </summary>
	Vector3 getCandidateTarget() {
		resetTransform();
		
		Vector3 candidateTarget = transform.position + directionVector(CharacterDirection.forward);

		candidateTarget.x = Mathf.Round(candidateTarget.x);
		candidateTarget.z = Mathf.Round(candidateTarget.z);

		return candidateTarget;
	}
	
	/// <summary>
	/// Scans levels 1 to currentHeight + 2 and returns the highest occupied one, or 0; e.g.
	/// currentHeight 2 with blocks at levels 1 and 3 returns 3.
	/// </summary>
	int heightForTarget(Vector3 target, int currentHeight) {
		int highestLevel = 0;
		
		for (int i = 1; i <= currentHeight + 2; i++) {
			if (World.Instance.hasBlockAtPosition (target, i)) {
				highestLevel = i;
			}
		}
		
		return highestLevel;
	}
	
	int currentHeight() {
		int level = 0;
		for (int i = 1; i <= 7; i++) {
			if (World.Instance.hasBlockAtPosition(transform.position, i)) {
				level = i;
			}
		}
		
		// The level is the rounded y position, e.g. 2.98 gives 3.
		level = Mathf.RoundToInt(transform.position.y);
		
		return level;
	}

	/// <summary>
	/// anim 1 turns left, 2 turns right; a call while already turning does nothing.
	/// </summary>
	IEnumerator doTurn(int anim) {
		if ( ! isTurning ) {
			canUpdateState = false;
			string animName = "TurnLeft";
			if (anim == 2) {
				animName = "TurnRight";
			}
			isTurning = true;
			isWalking = false;
			animation.Play(animName);

			AudioManager.Play("rotate", false);

			while (animation.IsPlaying(animName)) {
				yield return new WaitForEndOfFrame();
			}
		
			animation.Play("Idle");
		
			// Snaps the yaw to the nearest multiple of 90 before adding the turn; e.g. 89.6 rounds
			// to 90, and a left turn gives 0.
			float angle = Mathf.Round(transform.rotation.eulerAngles.y/90f);
			angle *= 90;
		
			if (anim == 1) {
				angle -= 90;
			} else {
				angle += 90;
			}
		
			transform.rotation = Quaternion.Euler (0f, angle, 0f);
			canUpdateState = true;
			isTurning = false;
			
			resetTransform();
			
			// Decides again, so a wheel still held starts another turn.
			changeState();
		}
	}
	
	/// <summary>
	/// Only values 1 and 2 start a turn, but any nonzero wheelDirection returns true and so blocks
	/// movement in changeState.
	/// </summary>
	bool TryTurn () {
		if ( isTurning ) {
			return false;
		}
		
		if (wheelDirection == 1) {
			StartCoroutine(doTurn(1));
		} else if ( wheelDirection == 2 ) {
			StartCoroutine(doTurn(2));
		}
		
		return wheelDirection != 0;
	}

	private void changeState() {
		if ( !canUpdateState ) {
			return;
		}
		
		if ( TryTurn() || isTurning ) {
			return;
		}

		// Releasing the jump button cancels any queued drops.
		if (!jumpButtonDown) {
			jumps = 0;
		}
		
		if (walkButtonDown || jumps > 0) {
			UpdateTargetPosition();
		} else {
			if (canUpdateState) {
				GoToIdle();
			}
		}
	}

	/// <summary>
	/// Only starts the step; MoveCharacter moves the character and re-enables state when it
	/// arrives.
	/// </summary>
	void goToTarget(Vector3 candidateTarget, int height) {
		candidateTarget.y = height;
		targetPosition = candidateTarget;
		
		direction = targetPosition - transform.position;
		direction.Normalize();
		
		animation.Play("Walk");
		isWalking = true;
		canUpdateState = false;
		

	}

	/// <summary>
	/// After 0.1 s removes the block at the character's column and level y; a block whose type is
	/// above 0 spawns a pooled ShatteredBlock one level below. Callers pass the rounded height plus
	/// 3 to clear headroom.
	/// </summary>
	IEnumerator BreakBlockAtY(int y) {
		yield return new WaitForSeconds(0.1f);
		Block block = World.Instance.removeBlockAtPosition(transform.position, y);

		if (block.type > 0) {
			GameObject shatteredBlock = ObjectPool.instance.GetObjectForType("ShatteredBlock", true);
			Vector3 shatterPosition = transform.position;
			shatterPosition.y = y - 1;
			shatteredBlock.transform.position = shatterPosition;
			shatteredBlock.GetComponent<BlockExplosion>().block = block;
			shatteredBlock.GetComponent<BlockExplosion>().Explode();
		}
	}
	
	IEnumerator JumpErrorAnimation () {
		canUpdateState = false;
		animation.Play("JumpError");
		while (animation.IsPlaying("JumpError")) {
			yield return new WaitForEndOfFrame();
		}
		
		animation.Play("JumpErrorFinish");
		// Pressing walk cuts the finish animation short.
		while (animation.IsPlaying("JumpErrorFinish") && !walkButtonDown) {
			yield return new WaitForEndOfFrame();
		}
		
		canUpdateState = true;
		resetTransform();
		GoToIdle();
		changeState();
	}

	/// <summary>
	/// Each pass drops a CraneBlock at the character, clears headroom, waits for JumpUp, then
	/// raises the character one unit. The y argument is replaced at the start of each pass.
	/// </summary>
	IEnumerator JumpUpAnimation(int y) {
		if (canUpdateState) {
			bool didFinish = true;
			canUpdateState = false;
			while (jumps > 0) {
				y = Mathf.RoundToInt(transform.position.y);
				
				// Caps stacking: at y 6 the next level would be 7, so the error animation runs
				// instead.
				if (y + 1 > 6) {
					StartCoroutine(JumpErrorAnimation());
					didFinish = false;
					break;
				}
				
				animation.Play("JumpUp");
				
				GameObject block = ObjectPool.instance.GetObjectForType("CraneBlock", false);
				
				block.transform.position = transform.position;
				
				block.GetComponent<CraneBlock>().height = y;
				
				Block b = new Block();
				b.type = (byte) (World.Instance.currentColor + 1);
				block.GetComponent<CraneBlock>().block = b;
				block.GetComponent<CraneBlock>().Drop();

				AudioManager.Play("jumping", false);

				StartCoroutine(BreakBlockAtY(y + 3));
				while (animation.IsPlaying("JumpUp")) {
					yield return new WaitForEndOfFrame();
				}
				
				
				if  (!walkButtonDown) {
					animation.Play("JumpUpFinish");
				}
				
				AudioManager.Play("blockPlacedVertical", false);
				
				jumps--;
				
				// A held jump button keeps the count at 1, so the loop repeats.
				if (jumpButtonDown)
					jumps++;
				
				while (animation.IsPlaying("JumpUpFinish") && !walkButtonDown) {
					yield return new WaitForEndOfFrame();
					// Stops the finish animation so the next stack starts immediately.
					if (jumps > 0)
						animation.Stop("JumpUpFinish");
				}
				
				Vector3 position = transform.position;
				position.y++;
				
				transform.position = position;
				
				resetTransform();
				GoToIdle();
			}
			
			// When the error animation took over, that coroutine restores state itself.
			if (didFinish) {
				canUpdateState = true;
				
				changeState();
			}
		}
	}
	
	void GoToIdle () {
		// Does nothing when Idle or Stop is already playing; a walk first passes through Stop.
		if (animation.IsPlaying("Idle") || animation.IsPlaying("Stop")) return;
		if (animation.IsPlaying("Walk")) {
			StartCoroutine(StopAndGoToIdle());
		} else {
			animation.Play("Idle");
		}
	}
	
	/// <summary>
	/// Waits until Stop has started and then finished, and plays nothing afterwards.
	/// </summary>
	IEnumerator StopAndGoToIdle () {
		animation.Play("Stop");
		while (!animation.IsPlaying("Stop")) {
			yield return new WaitForEndOfFrame();
		}
		while (animation.IsPlaying("Stop")) {
			yield return new WaitForEndOfFrame();
		}
	}
	
	IEnumerator JumpDownStair(Vector3 target) {
		if (canUpdateState) {
			resetTransform();
			// The passed target is replaced by the snapped current position.
			target = transform.position;
			canUpdateState = false;
			int jumpsDown = 1;
			while (jumpsDown > 0) {
				AudioManager.Play("falling", false);
				target += directionVector(CharacterDirection.forward);
				// Each pass moves one cell forward and lands on the highest block there, scanning
				// up to the current level plus 2.
				target.y = heightForTarget(target, (int)transform.position.y);
				
				animation.Play("JumpOut");
				while (animation.IsPlaying("JumpOut")) {
					yield return new WaitForEndOfFrame();
				}
				
				animation.CrossFade("Fall");
				// Places the character over the target one unit lower, then moves it down at 12
				// units per second until it is no longer above the target.
				transform.position = new Vector3(target.x, transform.position.y - 1, target.z);
				while (Vector3.Dot(Vector3.down, target - transform.position) > 0) {
					characterController.Move(Vector3.down * Time.deltaTime * 12);
					yield return new WaitForEndOfFrame();
				}
				
				transform.position = target;
				
				// A held walk button chains another drop when one is possible.
				if (walkButtonDown && canJumpDown (Vector3.zero, 0)) {
					jumpsDown = 1;
				} else {
					jumpsDown = 0;
				}
			}
			
			AudioManager.Play("landing", false);
			animation.Play("Land");

			resetTransform();
			// Any input or wheel movement cuts the landing animations short.
			while (animation.IsPlaying("Land") && !walkButtonDown && !jumpButtonDown && wheelDirection == 0) {
				yield return new WaitForEndOfFrame();
			}

			animation.Play("LandFinish");
			while (animation.IsPlaying("LandFinish") && !walkButtonDown && !jumpButtonDown && wheelDirection == 0) {
				yield return new WaitForEndOfFrame();
			}

			resetTransform();
			GoToIdle();
			canUpdateState = true;
			changeState();
		}
	}
	
	IEnumerator JumpUpStair(Vector3 target) {
		if (canUpdateState) {
			canUpdateState = false;
			
			int jumpUps = 1;
			while (jumpUps > 0) {
				AudioManager.Play("jumping", false);
				resetTransform();
				animation.Play("JumpBlock");
				// Clears the block three levels up, making headroom for the climb.
				StartCoroutine(BreakBlockAtY(Mathf.RoundToInt(transform.position.y) + 3));
				while (animation.IsPlaying("JumpBlock")) {
					yield return new WaitForEndOfFrame();
				}
				
				transform.position += Vector3.up + directionVector(CharacterDirection.forward);
				
				// An empty branch keeps the loop running for another step up.
				if (walkButtonDown && canJumpUpOnBlock()) {
				} else {
					resetTransform();
					jumpUps = 0;
				}
			}
			// Takes back the last up-and-forward offset while JumpBlockFinish plays and reapplies
			// it afterwards.
			transform.position -= Vector3.up + directionVector(CharacterDirection.forward);
			animation.Play("JumpBlockFinish");
			while (animation.IsPlaying("JumpBlockFinish") && !walkButtonDown && !jumpButtonDown) {
				yield return new WaitForEndOfFrame();
			}
			
			transform.position += Vector3.up + directionVector(CharacterDirection.forward);
			
			resetTransform();
			GoToIdle();

			canUpdateState = true;
			changeState();
		}
	}
	
	void jumpUpOnBlock(Vector3 candidateTarget) {
		StartCoroutine(JumpUpStair(candidateTarget));
	}

	void jumpDown(Vector3 target, int height) {
		StartCoroutine(JumpDownStair(target));
	}
	
	void DropBlock () {
		int y = Mathf.RoundToInt(transform.position.y);
		if (canUpdateState) {
			StartCoroutine(JumpUpAnimation(y));
		}
	}
	
	/// <summary>
	/// Queued drops take priority over walking. Otherwise the options are tried in order: walk
	/// level, drop down, climb, idle.
	/// </summary>
	void UpdateTargetPosition() {
		if (!canUpdateState) return;
		
		Vector3 candidateTarget = getCandidateTarget();
		int currentHeight = this.currentHeight();
		int candidateHeight = heightForTarget(candidateTarget, currentHeight);
		
		if (jumps > 0) {
			isWalking = false;
			DropBlock();
			return;
		} else {
			jumps = 0;
		}

		// Cells with x or z above 30 or below -29 are refused; e.g. facing +x at x 30 gives 31,
		// and the character goes idle.
		if (candidateTarget.x > 30 || candidateTarget.z > 30 || candidateTarget.x < -29 || candidateTarget.z < -29) {
			GoToIdle();
			isWalking = false;
			return;
		}

		if (walkButtonDown) {
			if (canGoTo()) {
				goToTarget(candidateTarget, candidateHeight);
			} else if (canJumpDown()) {
				jumpDown(candidateTarget, candidateHeight);
			} else if (canJumpUpOnBlock()) {
				jumpUpOnBlock(candidateTarget);
			} else {
				isWalking = false;
				GoToIdle();
			}
		}
	}
	
	bool canJumpDown () {
		return canJumpDown(Vector3.zero, 0);
	}
	
	/// <summary>
	/// Fails on another character in the cell, or on a block two levels above the landing height
	/// when that height is below 6. Otherwise it succeeds only when the target is lower; e.g.
	/// current 3 with a top block at 1 passes unless level 3 is occupied.
	/// </summary>
	bool canJumpDown (Vector3 offset, int heightOffset) {
		Vector3 candidateTarget = getCandidateTarget();
		
		candidateTarget.y = World.Instance.blockHeightForPosition(candidateTarget);

		if (!canGoTo(candidateTarget)) return false;
		
		candidateTarget += offset;
		
		int currentHeight = this.currentHeight() + heightOffset;
		int candidateHeight = heightForTarget(candidateTarget, currentHeight);
		
		if (candidateHeight < 6) {
			if (World.Instance.hasBlockAtPosition(candidateTarget, candidateHeight + 2)) {
				return false;
			}
		}
		
		if ((candidateHeight < currentHeight)) {
			return true;
		} else {
			return false;
		}
	}
	
	/// <summary>
	/// Needs the next cell to be exactly one level higher, with levels current + 2 and current + 3
	/// empty; e.g. from 2 the top must be 3, and levels 4 and 5 must be free.
	/// </summary>
	bool canJumpUpOnBlock () {
		Vector3 candidateTarget = getCandidateTarget();
		int currentHeight = this.currentHeight();
		int candidateHeight = heightForTarget(candidateTarget, currentHeight);
		
		if (World.Instance.hasBlockAtPosition(candidateTarget, currentHeight + 2)) {
			return false;
		}

		if (World.Instance.hasBlockAtPosition(candidateTarget, currentHeight + 3)) {
			return false;
		}
		
		if ((candidateHeight == currentHeight + 1)) {
			return true;
		} else {
			return false;
		}
	}
	
	/// <summary>
	/// Needs a level cell that no other character occupies and no block directly above its top.
	/// </summary>
	bool canGoTo () {
		Vector3 candidateTarget = getCandidateTarget();
		int currentHeight = this.currentHeight();
		int candidateHeight = heightForTarget(candidateTarget, currentHeight);

		if (!canGoTo(candidateTarget)) return false;

		if (World.Instance.hasBlockAtPosition(candidateTarget, candidateHeight + 1)) {
			return false;
		}
		
		if (candidateHeight == currentHeight) {
			return true;
		} else {
			return false;
		}
	}
	
	bool canGoTo(Vector3 candidateTarget) {
		// Tests only against other characters, with their bounds and its own centered at y 0, so
		// height differences are ignored.
		Bounds candidateBounds = bounds;
		candidateBounds.center = new Vector3(candidateTarget.x, 0f, candidateTarget.z);
		foreach (Character character in allCharacters) {
			if ( character == this ) {
				continue;
			}
			Bounds characterBounds = character.bounds;
			characterBounds.center = new Vector3(character.transform.position.x, 0f, character.transform.position.z);

			if ( characterBounds.Intersects(candidateBounds) ) {
				return false;
			}
		}
		return true;
	}

	public override void Turn(bool right) {
		// 1 selects a left turn and 2 a right turn in doTurn.
		int anim = 1;
		if ( right ) {
			anim = 2;
		}
		StartCoroutine(doTurn(anim));
	}
}
