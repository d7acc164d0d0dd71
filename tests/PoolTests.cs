/*
 * Checks how PoolManager preloads, hands out and takes back objects, and how DestroyingTrigger
 * handles objects that fall out of view. Taking an object removes it and adds a fresh inactive
 * copy of the same kind, so the count stays at 24 until Pool() gives one back.
 */
using UnityEngine;
using Xunit;

public class PoolTests
{
    [Fact]
    public void PoolPreloadsHandsOutReplacesAndTakesBack()
    {
        using var game = new Game();
        game.StartMode("Classic");
        var pool = PoolManager.instance;
        // 24 objects are preloaded, all inactive, once the Classic scene starts.
        Assert.Equal(24, pool.Pool.Count);
        Assert.All(pool.Pool, o => Assert.False(o.activeSelf));

        var byName = pool.GetObjectByName("bomb");
        Assert.Equal("bomb", byName.name);
        Assert.True(byName.activeSelf);
        Assert.DoesNotContain(byName, pool.Pool);
        Assert.Equal(24, pool.Pool.Count);
        // Three bombs remain in the pool besides the one taken, four in all.
        Assert.Equal(4, pool.Pool.FindAll(o => o.name == "bomb").Count + 1);

        var first = pool.Pool[0];
        Assert.Same(first, pool.GetObjectByID(0));
        Assert.True(first.activeSelf);
        Assert.Equal(24, pool.Pool.Count);
        // Index 24 is one past the end and gives null, as does an unknown name.
        Assert.Null(pool.GetObjectByID(24));
        Assert.Null(pool.GetObjectByName("no_such_object"));

        // Returning an object deactivates it and adds it back, so the pool grows to 25.
        byName.GetComponent<PooledObject>().Pool();
        Assert.False(byName.activeSelf);
        Assert.Contains(byName, pool.Pool);
        Assert.Equal(25, pool.Pool.Count);
        // Replacements can return themselves to the pool too.
        Assert.All(pool.Pool, o => Assert.Same(pool, o.GetComponent<PooledObject>().parentPool));

        // A custom name: taking the object by it, or by index, still leaves a copy of that name.
        var custom = new GameObject("CustomPool", typeof(PoolManager)).GetComponent<PoolManager>();
        custom.PreloadObjects = new[] { new PoolManager.PoolingObjects { customName = "red", objectPrefab = pool.PreloadObjects[0].objectPrefab } };
        // One step lets the new manager preload from its list.
        game.Run("wait 0.02");
        Assert.Equal("red", custom.GetObjectByName("red").name);
        Assert.Equal("red", Assert.Single(custom.Pool).name);
        Assert.Equal("red", custom.GetObjectByID(0).name);
        Assert.Equal("red", Assert.Single(custom.Pool).name);
    }

    [Fact]
    public void DestroyerRecordsAndDestroysFallenObjectsButNotSlicedOnes()
    {
        using var game = new Game();
        game.StartMode("TimeAttack");
        Assert.Equal(string.Empty, DestroyingTrigger.instance.LastDestroyedObjectName);
        var sliced = PoolManager.instance.GetObjectByName("slice_object_2");
        // A 10 s death delay keeps the sliced object alive through the checks; slicing removes its
        // BoxCollider.
        sliced.GetComponent<SlicedObject>().delayBeforeDeath = 10;
        sliced.transform.position = new Vector3(1.5f, -6, 0);
        var fallen = game.Throw("slice_object_1", -1.5f);
        game.Slice(sliced);
        Assert.Null(sliced.GetComponent<BoxCollider>());

        game.Run("wait 3");
        // Unity's bool conversion is false once the unsliced object is destroyed, and its name is
        // recorded; the sliced one falls below −8 and is not destroyed.
        Assert.False(fallen);
        Assert.Equal("slice_object_1", DestroyingTrigger.instance.LastDestroyedObjectName);
        Assert.True(sliced);
        Assert.True(sliced.transform.position.y < -8);
        Assert.Empty(game.Errors);
    }
}
