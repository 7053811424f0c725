/*
 * Stand-in for the game's HTTP server: a plain in-process server on 127.0.0.1 (HttpListener) that
 * lets the game's code run. Accounts live under their X-Auth-Token, in memory or, when the server is
 * given a file, also in that JSON file: read at the start, written after each request to the game's
 * paths. An unknown token gets a fresh account, so a saved player can log in after a restart. Every
 * POST path the game uses has one small handler that works its reply out from the request body and
 * the account. Replies are {"code":200000,"data":...}, or another code with "msg" for a refusal, and
 * carry an "Appver" header with the app versions that must update (env GAME_UPDATE_VERSIONS, default
 * none). It also serves the avatar PNG and the apk file whose URLs it hands out.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace GameServer
{
    public sealed class Request
    {
        public string Path;
        public string Token;
        public string Body;
    }

    public sealed class Server : IDisposable
    {
        const int OK = 200000, REFUSED = 400000, FAILED = 500000;
        static readonly JsonSerializerOptions json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        static readonly JsonSerializerOptions stored = new JsonSerializerOptions(json) { IncludeFields = true, WriteIndented = true };
        static readonly byte[] avatar = Png();
        static readonly byte[] apk = Encoding.ASCII.GetBytes(string.Concat(Enumerable.Repeat("stand-in apk ", 2048)));

        /// <summary>
        /// Every request received, in order; lock on the list to read it.
        /// </summary>
        public readonly List<Request> Requests = new List<Request>();
        public string Url { get; }

        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
        private readonly string file;
        private readonly Dictionary<string, Func<Account, JsonObject, JsonNode>> handlers;

        class Account
        {
            public string token;
            public int number;
            public long create_time;
            public bool wechat_binded;
            public int remain_packet, remain_fake_packet, reward_total_count, reward_today_count;
            public string day;
            public JsonObject game_data;
            public List<JsonObject> withdrawals = new List<JsonObject>();
        }

        class Refused : Exception
        {
            public Refused(string msg) : base(msg) { }
        }

        /// <summary>
        /// file: where the accounts are kept across starts; null keeps them in memory only.
        /// </summary>
        public Server(int port = 0, string file = null)
        {
            this.file = file;
            if (file != null && File.Exists(file))
                accounts = JsonSerializer.Deserialize<Dictionary<string, Account>>(File.ReadAllText(file), stored);
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Url = "http://127.0.0.1:" + port + "/";
            handlers = new Dictionary<string, Func<Account, JsonObject, JsonNode>>
            {
                ["user/register"] = (a, d) => new JsonObject { ["token"] = a.token },
                ["user/wxbind"] = WxBind,
                ["user/login"] = Login,
                ["user/open"] = (a, d) => new JsonObject(),
                ["user/first"] = (a, d) => new JsonObject(),
                ["user/init"] = Init,
                ["game/getConf"] = GetConf,
                ["game/patchData"] = PatchData,
                ["ad/reward"] = Reward,
                ["ad/rewardItem"] = Reward,
                ["ad/packet"] = (a, d) => new JsonObject { ["remain_packet"] = a.remain_packet += (int)d["packet"] },
                ["ad/fpacket"] = (a, d) => new JsonObject { ["remain_fake_packet"] = a.remain_fake_packet += (int)d["packet"] },
                ["ad/adevent"] = (a, d) => new JsonObject(),
                ["pay/apply"] = PayApply,
                ["pay/applyfor"] = PayApplyFor,
                ["pay/history"] = PayHistory,
            };
            listener.Prefixes.Add(Url);
            listener.Start();
            _ = Serve();
        }

        public void Dispose()
        {
            listener.Close();
        }

        private async Task Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    // Dispose closed the listener.
                    return;
                }
                Answer(context);
            }
        }

        private void Answer(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath.TrimStart('/');
            string token = context.Request.Headers["X-Auth-Token"];
            string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
            lock (Requests)
            {
                Requests.Add(new Request { Path = path, Token = token, Body = body });
            }

            byte[] bytes;
            if (path == "files/avatar.png")
            {
                context.Response.ContentType = "image/png";
                bytes = avatar;
            }
            else if (path == "files/app.apk")
            {
                context.Response.ContentType = "application/vnd.android.package-archive";
                bytes = apk;
            }
            else
            {
                JsonObject reply;
                try
                {
                    if (!handlers.TryGetValue(path, out var handler))
                        throw new Exception("no such path: " + path);
                    var account = GetAccount(path == "user/register" ? null : token);
                    var data = (JsonNode.Parse(body == "" ? "{}" : body) as JsonObject) ?? new JsonObject();
                    reply = new JsonObject { ["code"] = OK, ["data"] = handler(account, data) };
                    if (file != null)
                        File.WriteAllText(file, JsonSerializer.Serialize(accounts, stored));
                }
                catch (Exception e)
                {
                    reply = new JsonObject { ["code"] = e is Refused ? REFUSED : FAILED, ["msg"] = e.Message };
                }
                context.Response.ContentType = "application/json;charset=utf-8";
                bytes = Encoding.UTF8.GetBytes(reply.ToJsonString(json));
            }
            context.Response.Headers["Appver"] = Environment.GetEnvironmentVariable("GAME_UPDATE_VERSIONS") ?? "";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        /// <summary>
        /// A missing or unknown token gets a fresh account; the daily ad count starts again each day.
        /// </summary>
        private Account GetAccount(string token)
        {
            if (string.IsNullOrEmpty(token) || !accounts.TryGetValue(token, out var account))
            {
                account = new Account
                {
                    token = string.IsNullOrEmpty(token) ? Guid.NewGuid().ToString("N") : token,
                    number = accounts.Count + 1,
                    create_time = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                    game_data = new JsonObject { ["draw"] = 0, ["firstEcpm"] = 10, ["energy"] = 10, ["is_complete_guide"] = 0, ["lv"] = 1 },
                };
                accounts[account.token] = account;
            }
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            if (account.day != today)
            {
                account.day = today;
                account.reward_today_count = 0;
            }
            return account;
        }

        private JsonNode WxBind(Account a, JsonObject d)
        {
            a.wechat_binded = true;
            return new JsonObject
            {
                ["avatar"] = Url + "files/avatar.png",
                ["nickname"] = "玩家" + a.number,
                ["token"] = a.token,
                ["aid"] = "1",
                ["group"] = "organic",
                ["create_time"] = a.create_time.ToString(),
                ["promotion"] = false,
                ["wechat_binded"] = a.wechat_binded,
            };
        }

        private JsonNode Login(Account a, JsonObject d)
        {
            return new JsonObject
            {
                ["group"] = "organic",
                ["aid"] = "1",
                ["create_time"] = a.create_time.ToString(),
                ["promotion"] = false,
                ["wechat_binded"] = a.wechat_binded,
                ["game_data"] = a.game_data.DeepClone(),
                ["reward_total_count"] = a.reward_total_count,
                ["reward_today_count"] = a.reward_today_count,
                ["remain_packet"] = a.remain_packet,
                ["remain_fake_packet"] = a.remain_fake_packet,
            };
        }

        /// <summary>
        /// The new-player grant. The game adds the two numbers it gets to its totals, so they are the
        /// granted amounts.
        /// </summary>
        private JsonNode Init(Account a, JsonObject d)
        {
            a.remain_packet += 1000;
            a.remain_fake_packet += 2000;
            return new JsonObject { ["remain_packet"] = 1000, ["remain_fake_packet"] = 2000 };
        }

        /// <summary>
        /// finger_tap entries are "reward-or-low-high,state-weight[,state-weight]" joined by '.'
        /// (state 2 pays at once, 1 and 0 open the tips popup, 3 shows an interstitial); wheel_term
        /// gives the six wheel sectors as "low-high"; ratio has one number per red-packet tier after
        /// the first.
        /// </summary>
        private JsonNode GetConf(Account a, JsonObject d)
        {
            return new JsonObject
            {
                ["conf"] = new JsonObject
                {
                    ["reward_ad_limit"] = 100,
                    ["common_ad_max"] = 50,
                    ["windfall_interval"] = 60,
                    ["wheel_limit"] = 20,
                    ["online_interval"] = 60,
                    ["online_max_limit"] = 10,
                    ["bubbles"] = new JsonArray(10, 20, 30, 60, 90, 120, 180, 240, 300, 360),
                    ["egg_energy_click_times"] = 10,
                    ["energy_limit"] = 10,
                    ["energy_add"] = 5,
                    ["red_max_limit"] = 1000000,
                    ["red_reward"] = 500,
                    ["gold_reward"] = 300,
                    ["first_ecpm_judge"] = 10,
                    ["fake_cashout_num"] = 0,
                },
                ["finger_tap"] = "100,2-100.50-150,1-70,0-30.200,1-100.300,3-100.100-200,0-100",
                ["wheel_term"] = "0-100,100-200,200-400,400-800,800-1600,1600-100000",
                ["ratio"] = "10,10,20,50",
                ["ver_url"] = Url + "files/app.apk",
            };
        }

        private JsonNode PatchData(Account a, JsonObject d)
        {
            foreach (var field in d["set"].AsObject())
                a.game_data[field.Key] = field.Value?.DeepClone();
            return new JsonObject();
        }

        /// <summary>
        /// A watched reward video pays ten gold and twenty red packets per unit of ecpm (at least one).
        /// </summary>
        private JsonNode Reward(Account a, JsonObject d)
        {
            int ecpm = Math.Max(1, (int)d["ecpm"]);
            a.remain_packet += ecpm * 10;
            a.remain_fake_packet += ecpm * 20;
            a.reward_total_count++;
            a.reward_today_count++;
            return new JsonObject { ["reward"] = ecpm * 10, ["fake_packet"] = ecpm * 20 };
        }

        private JsonNode PayApply(Account a, JsonObject d)
        {
            var tier = Tier("pay_item", (int)d["item_id"]);
            if (tier == null)
                throw new Refused("没有该提现档位");
            if (a.remain_packet < (int)tier["packet"])
                throw new Refused("元宝不足");
            a.remain_packet -= (int)tier["packet"];
            Record(a, tier);
            return new JsonObject { ["remain_packet"] = a.remain_packet };
        }

        /// <summary>
        /// Red-packet tiers go in order: the next one after game_data.draw.
        /// </summary>
        private JsonNode PayApplyFor(Account a, JsonObject d)
        {
            var tier = Tier("pay_fake_item", (int)a.game_data["draw"] + 1);
            if (tier == null)
                throw new Refused("没有可提现的档位");
            if (a.remain_fake_packet < (int)tier["packet"])
                throw new Refused("红包不足");
            a.remain_fake_packet -= (int)tier["packet"];
            Record(a, tier);
            return new JsonObject { ["remain_fake_packet"] = a.remain_fake_packet };
        }

        private JsonNode PayHistory(Account a, JsonObject d)
        {
            int page = (int)d["page"], size = (int)d["size"];
            return new JsonArray(a.withdrawals.Skip((page - 1) * size).Take(size).Select(w => w.DeepClone()).ToArray());
        }

        /// <summary>
        /// Newest first.
        /// </summary>
        private static void Record(Account a, JsonNode tier)
        {
            a.withdrawals.Insert(0, new JsonObject
            {
                ["time"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                ["amount"] = tier["amount"].DeepClone(),
                ["desc"] = "提现成功",
                ["status"] = 1,
            });
        }

        /// <summary>
        /// Reads the game's shipped payInfo, which is copied beside the built program.
        /// </summary>
        private static JsonNode Tier(string list, int id)
        {
            var payInfo = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Data", "payInfo.json")));
            return payInfo["data"][list].AsArray().FirstOrDefault(t => (int)t["id"] == id);
        }

        /// <summary>
        /// A 2x2 RGB PNG: signature, IHDR, one zlib IDAT (a filter byte before each row) and IEND.
        /// </summary>
        private static byte[] Png()
        {
            byte[] rows = { 0, 255, 80, 80, 255, 200, 60, 0, 80, 160, 255, 255, 255, 255 };
            var idat = new MemoryStream();
            using (var zlib = new ZLibStream(idat, CompressionLevel.Optimal, true))
                zlib.Write(rows, 0, rows.Length);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(png, "IHDR", new byte[] { 0, 0, 0, 2, 0, 0, 0, 2, 8, 2, 0, 0, 0 });
            Chunk(png, "IDAT", idat.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void Chunk(Stream png, string type, byte[] data)
        {
            byte[] typed = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            uint crc = 0xFFFFFFFF;
            foreach (byte b in typed)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            var number = new byte[4];
            BinaryPrimitives.WriteInt32BigEndian(number, data.Length);
            png.Write(number);
            png.Write(typed);
            BinaryPrimitives.WriteUInt32BigEndian(number, ~crc);
            png.Write(number);
        }
    }
}
