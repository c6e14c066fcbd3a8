/*
 * Tests RocketChar: movement under held keys within minX and maxX, the cap on jump speed, and how
 * collision and trigger callbacks reach subscribers.
 */
using EduUtils.Characters;
using UnityEngine;
using Xunit;

public class RocketCharTests
{
    readonly RocketChar rocket;

    public RocketCharTests()
    {
        var go = new GameObject("rocket");
        go.AddComponent<Rigidbody2D>();
        rocket = go.AddComponent<RocketChar>();
        rocket.minX = -1;
        rocket.maxX = 1;
        // Each fixed frame moves by 10 × fixedDeltaTime, which is the step the assertions use.
        rocket.horizontalSpeed = 10;
    }

    float Hold(KeyCode key, float seconds)
    {
        Input.SetKey(key, true);
        Engine.Run(seconds);
        Input.SetKey(key, false);
        // Returns x after holding the key for the given time, then releases it so later holds
        // start clean.
        return rocket.transform.position.x;
    }

    [Fact]
    public void HeldKeysMoveEachFixedFrameWithinBoundsWhileItCanMove()
    {
        float step = rocket.horizontalSpeed * Time.fixedDeltaTime;
        Assert.Equal(step, Hold(KeyCode.D, Time.fixedDeltaTime), 4);
        // One second at this speed would overshoot maxX by far, yet x ends within one step below
        // it.
        Assert.InRange(Hold(KeyCode.RightArrow, 1), rocket.maxX - step, rocket.maxX);
        Assert.InRange(Hold(KeyCode.A, 1), rocket.minX, rocket.minX + step);
        rocket.canMove = false;
        // With canMove off, holding D leaves x where it was.
        Assert.Equal(rocket.transform.position.x, Hold(KeyCode.D, 0.5f));
    }

    [Fact]
    public void AddJumpStopsAFallAndNeverPushesPastJumpMaxForce()
    {
        // fullSpeed is the velocity change from jumpMaxForce applied over one fixed step to the
        // body's mass.
        float fullSpeed = rocket.jumpMaxForce * Time.fixedDeltaTime / rocket.body.mass;
        rocket.body.velocity = new Vector2(3, -4);
        rocket.addJump();
        // addJump clears the x speed and replaces the fall with fullSpeed. Further calls,
        // including one from half speed, never raise y above fullSpeed.
        Assert.Equal((0, fullSpeed), (rocket.body.velocity.x, rocket.body.velocity.y));
        rocket.addJump();
        Assert.Equal(fullSpeed, rocket.body.velocity.y, 3);
        rocket.body.velocity = new Vector2(0, fullSpeed / 2);
        rocket.addJump();
        Assert.Equal(fullSpeed, rocket.body.velocity.y, 3);
    }

    [Fact]
    public void CollisionsAndTriggersReachSubscribers()
    {
        var wall = new GameObject("wall").AddComponent<Collider2D>();
        var collision = new Collision2D { collider = wall };
        object hit = null, triggered = null;
        rocket.RocketCharHit += (r, c, col) => hit = (r, c, col);
        rocket.RocketCharTriggered += (r, c) => triggered = (r, c);
        // SendMessage calls the handlers by name, and subscribers receive the rocket, the collider
        // and, for hits, the collision.
        rocket.gameObject.SendMessage("OnCollisionEnter2D", collision);
        rocket.gameObject.SendMessage("OnTriggerEnter2D", wall);
        Assert.Equal((rocket, wall, collision), hit);
        Assert.Equal((rocket, wall), triggered);
    }
}
