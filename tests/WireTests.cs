/*
 * The plumbing the jobs rest on: server replies sorted by RequestUtils, native replies routed by
 * MySentManager, the reward video's claim, EventBus, effect sounds, ObjectPool, and the withdraw
 * screen's refusals, in the signed-in game.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests that reach the server wait with World.Until and then read what it recorded through
/// Game.Posts.
/// </summary>
public class WireTests
{
    public WireTests()
    {
        // As in every xUnit class, each test gets a fresh instance, so the world is loaded before
        // each one.
        World.Load();
    }

    [Fact]
    public void RequestPassesDataOnSuccessAndTheCodeOnRefusal()
    {
        JSONObject data = null;
        int code = 0;
        string msg = null;
        // data and msg are cleared before every call so that a value left over from the previous
        // Send cannot end the wait early.
        void Send(string path)
        {
            data = null;
            msg = null;
            RequestUtils.Request(path, new JSONObject(), d => data = d, (c, m) => { code = c; msg = m; });
            World.Until(() => data != null || msg != null);
        }

        // A known path passes the reply's data object, holding "conf", to the success callback
        // only.
        Send("game/getConf");
        Assert.True(data.HasField("conf"));
        Assert.Null(msg);

        // An unknown path reaches only the failure callback, with the server's code 500000 and its
        // message.
        Send("no/such");
        Assert.Null(data);
        Assert.Equal(500000, code);
        Assert.Equal("no such path: no/such", msg);

        // A transport error reaches the failure callback with -1.
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:9/");
        try
        {
            Send("game/getConf");
        }
        finally
        {
            // The URL is put back even if Send throws; the results it recorded are checked
            // afterwards.
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", World.Server.Url);
        }
        Assert.Null(data);
        Assert.Equal(-1, code);
        Assert.False(string.IsNullOrEmpty(msg));
    }

    [Fact]
    public void NativeRepliesReachTheHandlerOfTheirKey()
    {
        MySentManager sent = MySentManager.GetInstance();
        var got = new List<string>();
        // The returned key is matched against the reply's "handler" field, and the reply's "data"
        // object is passed on, here with n = 7.
        string key = sent.AddMessageHandler(d => got.Add("data " + d["n"].i), e => got.Add("error " + e));
        sent.OnMessageReceive("{\"handler\":\"" + key + "\",\"data\":{\"n\":7}}");
        Assert.Equal(new[] { "data 7" }, got);
        // The handler is gone after its reply.
        Assert.Throws<Exception>(() => sent.OnMessageReceive("{\"handler\":\"" + key + "\",\"data\":{\"n\":8}}"));
        Assert.Single(got);

        got.Clear();
        // Passing false keeps the handler after a reply, so it takes both replies: one with an
        // "error" field goes to the error callback with that text, and one without goes to the
        // data callback.
        key = sent.AddMessageHandler(d => got.Add("data"), e => got.Add("error " + e), false);
        sent.OnMessageReceive("{\"handler\":\"" + key + "\",\"error\":\"[500]\",\"data\":{}}");
        sent.OnMessageReceive("{\"handler\":\"" + key + "\",\"data\":{}}");
        Assert.Equal(new[] { "error [500]", "data" }, got);

        // A reply whose key has no handler throws instead of being dropped.
        Assert.Throws<Exception>(() => sent.OnMessageReceive("{\"handler\":\"nobody\",\"data\":{}}"));
    }

    [Fact]
    public void EventBusDeliversToCurrentListeners()
    {
        var bus = EventBus.GetInstance();
        var got = new List<string>();
        Action<object> a = o => got.Add("a" + o), b = o => got.Add("b" + o);
        bus.AddListener("test-event", a);
        bus.AddListener("test-event", b);
        // Listeners run in the order they were added, and after a is removed only b gets event 2.
        bus.Emit("test-event", 1);
        bus.RemoveListener("test-event", a);
        bus.Emit("test-event", 2);
        Assert.Equal(new[] { "a1", "b1", "b2" }, got);

        got.Clear();
        // Adding the same once-listener twice still gives a single call, and a plain Emit after
        // EmitOnce delivers nothing.
        bus.AddOnceListener("test-once", a);
        bus.AddOnceListener("test-once", a);
        bus.EmitOnce("test-once", 3);
        bus.Emit("test-once", 4);
        Assert.Equal(new[] { "a3" }, got);

        // A listener that takes itself off while the event is delivered keeps the others in it.
        got.Clear();
        Action<object> once = null;
        once = o => { got.Add("once" + o); bus.RemoveListener("test-event", once); };
        bus.RemoveListener("test-event", b);
        bus.AddListener("test-event", once);
        bus.AddListener("test-event", b);
        bus.Emit("test-event", 5);
        bus.Emit("test-event", 6);
        Assert.Equal(new[] { "once5", "b5", "b6" }, got);
        // Clearing the event keeps b from firing in later tests.
        bus.RemoveAllListener("test-event");
    }

    [Fact]
    public void RewardVideoWithoutAPosClaimsAsUnknown()
    {
        // Posts are counted beforehand, so Skip leaves only this claim's posts and Single checks
        // that exactly one was sent.
        int before = Game.Posts(World.Server, "ad/reward").Length;
        JSONObject reward = null;
        MySentManager.GetInstance().ADVideo(new JSONObject(), d => reward = d);
        World.Until(() => reward != null);
        Assert.Contains("\"pos_type\":\"pos_unknown\"", Game.Posts(World.Server, "ad/reward").Skip(before).Single());
    }

    [Fact]
    public void EffectSoundsLeaveNoObjectsBehind()
    {
        AudioCtrl audio = AudioCtrl.GetInstance();
        int children = audio.transform.childCount;
        // A bare clip is enough to play, and it is reset to null afterwards.
        audio.select = new AudioClip();
        try
        {
            audio.PlaySelectAudio();
            // Each effect sound adds a child to the audio object, and the child is removed within
            // 1.5 s.
            Assert.Equal(children + 1, audio.transform.childCount);
            EngineHost.Run(1.5f);
            Assert.Equal(children, audio.transform.childCount);
        }
        finally
        {
            audio.select = null;
        }
    }

    [Fact]
    public void PoolReusesReturnedObjectsUpToItsLimit()
    {
        ObjectPool pool = new GameObject("pool").AddComponent<ObjectPool>();
        GameObject prefab = EngineHost.MakePrefab(new GameObject("pooled"));
        // A pool with nothing stored makes a fresh clone named exactly like the prefab.
        GameObject first = pool.GetObject(prefab, Vector3.zero, Quaternion.identity, null);
        Assert.Equal("pooled", first.name);
        Assert.NotSame(prefab, first);

        // Returning an object deactivates it, and the next request reuses it, active again at the
        // new position.
        pool.PutObject(first, 0);
        Assert.False(first.activeSelf);
        GameObject again = pool.GetObject(prefab, new Vector3(5, 6, 0), Quaternion.identity, null);
        Assert.Same(first, again);
        Assert.True(again.activeSelf);
        Assert.Equal(5f, again.transform.position.x);

        // Reused or new, an object goes under the parent asked for, placed in the space asked for.
        Transform parent = new GameObject("parent").transform;
        // With the parent at x = 100, a local x of 5 under Space.Self ends up at world x 105.
        parent.position = new Vector3(100, 0, 0);
        pool.PutObject(again, 0);
        Assert.Same(again, pool.GetObject(prefab, new Vector3(5, 6, 0), Quaternion.identity, parent, Space.Self));
        Assert.Same(parent, again.transform.parent);
        Assert.Equal(105f, again.transform.position.x);
        // The pool is now empty, so this object is new, but it is placed the same way.
        GameObject fresh = pool.GetObject(prefab, new Vector3(5, 6, 0), Quaternion.identity, parent, Space.Self);
        Assert.Same(parent, fresh.transform.parent);
        Assert.Equal(105f, fresh.transform.position.x);

        // With MaxCount 0 a returned object is destroyed; Unity destroys at the end of a frame,
        // hence the frame step and Unity's null comparison, and an object the pool never made
        // throws KeyNotFoundException.
        pool.MaxCount = 0;
        pool.PutObject(again, 0);
        EngineHost.Frame(0.1f);
        Assert.True(again == null);
        Assert.Throws<KeyNotFoundException>(() => pool.PutObject(new GameObject("stranger"), 0));
    }

    [Fact]
    public void RedPacketWithdrawIsRefusedWhenShortOutOfOrderOrLevelsMissing()
    {
        GameManager gm = GameManager.GetInstance();
        var data = gm.GetGameData().data;
        var saved = (data.fake_packet, data.withDraw, gm.lv);
        try
        {
            // withDraw 0 and level 1 set the first tier; the apply request count is noted to show
            // that no refusal posts one.
            data.withDraw = 0;
            gm.lv = 1;
            GameCtrl.GetInstance().OpenWithdrawUI();
            EngineHost.Run(0.5f);
            int requests = Game.Posts(World.Server, "pay/applyfor").Length;

            // 100 packets are too few, so the shortage toast appears.
            data.fake_packet = 100;
            World.Do("click Canvas/WithdrawUI/ContentCashSpecial/redCashBtn");
            Assert.Equal("红包不足", World.Toast());

            // The packets now suffice, but level 1 falls short of the tier, and the toast names
            // the levels still needed.
            data.fake_packet = 1000000;
            World.Do("click Canvas/WithdrawUI/ContentCashSpecial/redCashBtn");
            Assert.Equal("还需过4关才可提现", World.Toast());

            // Level 100 passes the level check, but picking item2 while withDraw is 0 is out of
            // order and is refused.
            gm.lv = 100;
            World.Do("click Canvas/WithdrawUI/ContentCashSpecial/objNormalCashListFake/item2",
                "click Canvas/WithdrawUI/ContentCashSpecial/redCashBtn");
            Assert.Equal("请按次序提现，谢谢！！！", World.Toast());
            Assert.Equal(requests, Game.Posts(World.Server, "pay/applyfor").Length);
        }
        finally
        {
            // The screen is closed before the saved values return, so it is not left open for
            // later tests.
            GameCtrl.GetInstance().CloseWithdrawUI();
            (data.fake_packet, data.withDraw, gm.lv) = saved;
        }
    }
}
