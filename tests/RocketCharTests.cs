using EduUtils.Characters;
using UnityEngine;
using Xunit;

public class RocketCharTests
{
    static RocketChar Rocket()
    {
        var go = new GameObject("rocket");
        go.AddComponent<Rigidbody2D>();
        var rocket = go.AddComponent<RocketChar>();
        rocket.minX = -1;
        rocket.maxX = 1;
        rocket.horizontalSpeed = 10;
        return rocket;
    }

    [Fact]
    public void HeldKeysMoveEachFixedFrameWithinBoundsWhileItCanMove()
    {
        var rocket = Rocket();
        float step = rocket.horizontalSpeed * Time.fixedDeltaTime;

        Input.SetKey(KeyCode.D, true);
        Engine.Run(Time.fixedDeltaTime);
        Assert.Equal(step, rocket.transform.position.x, 4);
        Engine.Run(1);
        Input.SetKey(KeyCode.D, false);
        Assert.InRange(rocket.transform.position.x, rocket.maxX - step, rocket.maxX);

        Input.SetKey(KeyCode.LeftArrow, true);
        Engine.Run(1);
        Assert.InRange(rocket.transform.position.x, rocket.minX, rocket.minX + step);

        float x = rocket.transform.position.x;
        rocket.canMove = false;
        Input.SetKey(KeyCode.LeftArrow, false);
        Input.SetKey(KeyCode.D, true);
        Engine.Run(0.5f);
        Input.SetKey(KeyCode.D, false);
        Assert.Equal(x, rocket.transform.position.x);
    }

    [Fact]
    public void AddJumpStopsAFallAndNeverPushesPastJumpMaxForce()
    {
        var rocket = Rocket();
        float fullSpeed = rocket.jumpMaxForce * Time.fixedDeltaTime / rocket.body.mass;

        rocket.body.velocity = new Vector2(3, -4);
        rocket.addJump();
        Assert.Equal(0, rocket.body.velocity.x);
        Assert.Equal(fullSpeed, rocket.body.velocity.y, 3);

        rocket.addJump();
        Assert.Equal(fullSpeed, rocket.body.velocity.y, 3);

        rocket.body.velocity = new Vector2(0, fullSpeed / 2);
        rocket.addJump();
        Assert.Equal(fullSpeed, rocket.body.velocity.y, 3);
    }

    [Fact]
    public void CollisionsAndTriggersReachSubscribers()
    {
        var rocket = Rocket();
        var wall = new GameObject("wall").AddComponent<Collider2D>();
        var collision = new Collision2D { collider = wall };
        object hit = null, triggered = null;
        rocket.RocketCharHit += (r, c, col) => hit = (r, c, col);
        rocket.RocketCharTriggered += (r, c) => triggered = (r, c);

        rocket.gameObject.SendMessage("OnCollisionEnter2D", collision);
        rocket.gameObject.SendMessage("OnTriggerEnter2D", wall);

        Assert.Equal((rocket, wall, collision), hit);
        Assert.Equal((rocket, wall), triggered);
    }
}
