// Game server stand-in (the real game server is not available here): cash handlers (tra cash in / Xu / VIP / transfer, cas cash out, bnk bank transfer).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Assets.Scripts.XocDia.Controllers.Api.BNK;
using Assets.Scripts.XocDia.Controllers.Api.CAS;
using Assets.Scripts.XocDia.Controllers.Api.Ping;
using Assets.Scripts.XocDia.Controllers.Api.TRA;
using Assets.Scripts.XocDia.Controllers.Api.TRA.Request;
using Assets.Scripts.XocDia.Controllers.Api.TRA.Response;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Network;
using Assets.Scripts.XocDia.Network.INF;
using Assets.Scripts.XocDia.Network.TRA;
using Assets.Scripts.XocDia.Views.Lobby.NhiemVu;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// <summary>
    /// The cash desk of the logged-in user: cards and store purchases credit Ring, Ring buys Xu,
    /// VIP tiers give rewards, Ring goes out as phone cards, to another user or to a bank.
    /// </summary>
    public class CashHandlers : IHandlers
    {
        public void Register(HandlerTable table)
        {
            table.Add<TRA0_Request>("tra", 0, CardCashIn);
            table.Add<TRA1_Request>("tra", 1, StoreCashIn);
            table.Add<TRA3_Request>("tra", 3, (context, request) => State.CashInChannels());
            table.Add<MenhGiaRequest>("tra", 4, CardPrices);
            table.Add<CashInRequest>("tra", 5, (context, request) => Enumerable.Reverse(context.State.CashOf(Accounts.UserOf(context)).CashIns).ToList());
            table.Add<EmptyEntity>("tra", 6, (context, request) => State.CashSmsConfig());
            table.Add<EmptyEntity>("tra", 7, VipTiers);
            table.Add<VipReceiveRequest>("tra", 8, VipReceive);
            table.Add<CashInExchangeCollectionRequest>("tra", 9, XuPacks);
            table.Add<CashInExchangeRequest>("tra", 10, BuyXu);
            table.Add<TRA12_Request>("tra", 12, Transfer);
            table.Add<CashOutRequest>("cas", 0, (context, request) => Enumerable.Reverse(context.State.CashOf(Accounts.UserOf(context)).CashOuts).ToList());
            table.Add<CashOutRequest>("cas", 1, CashOutList);
            table.Add<CashOutRequest>("cas", 2, CashOutDetail);
            table.Add<CashOutConfirmRequest>("cas", 3, CashOut);
            table.Add<EmptyRequest>("bnk", 0, (context, request) => new BankInfo { banks = Banks(context), prices = State.BankTransferPrices.ToList() });
            table.Add<BNK1_Request>("bnk", 1, BankTransfer);
        }

        private static string Money(long money)
        {
            return StringClass.FormatFormMoney(money);
        }

        private static int UnixNow(RequestContext context)
        {
            return (int)new DateTimeOffset(context.State.CashClock()).ToUnixTimeSeconds();
        }

        /// <summary>
        /// Credits a paid amount (VNĐ) that brought kim Ring: the user's discount adds Ring, a
        /// tenth of the price comes as Xu, and the VIP points grow.
        /// </summary>
        private static TRA_Response Credit(RequestContext context, User user, string telco, long price, long kim)
        {
            CashAccount account = context.State.CashOf(user);
            long kimBonus = kim * user.discount / 100;
            long xuBonus = price / 10;
            user.money += kim + kimBonus;
            user.money_k += xuBonus;
            account.VipPoints += price;
            user.vip = Math.Max(user.vip, State.VipLevel(account.VipPoints));

            CashInHistory history = new CashInHistory();
            history._id = user.userId + "-" + (account.CashIns.Count + 1);
            history.type = Array.IndexOf(State.CardTelcos, telco);
            history.telco = telco;
            history.amount = price;
            history.money = kim + kimBonus;
            history.money_K = xuBonus;
            history.created = UnixNow(context);
            account.CashIns.Add(history);

            TRA_Response response = new TRA_Response();
            response.totalKim = user.money;
            response.totalKimK = user.money_k;
            response.level = user.level;
            response.vip = user.vip;
            response.kimReceive = kim;
            response.kimBonus = kimBonus;
            response.kimkhoaBonus = xuBonus;
            response.price = price;
            response.currency = "VND";
            return response;
        }

        /// <summary>
        /// tra 0: a well-formed, unused card is credited at its face value. A declared price must
        /// be one of the face values; a card sent without one (price 0) is worth what the carrier
        /// says, which the stand-in draws from the face values.
        /// </summary>
        private object CardCashIn(RequestContext context, TRA0_Request request)
        {
            User user = Accounts.UserOf(context);
            string refusal = State.CheckCard(request.cardType, request.pin, request.serial);
            if (refusal != null)
            {
                throw new GameError(1, refusal);
            }

            if (request.cardPrice != 0 && Array.IndexOf(State.CardPrices, request.cardPrice) < 0)
            {
                throw new GameError(2, "Mệnh giá thẻ không hợp lệ");
            }

            string telco = request.cardType.ToLower();
            string card = telco + ":" + request.serial;
            if (context.State.UsedCards.Contains(card))
            {
                throw new GameError(3, "Thẻ đã được sử dụng");
            }

            context.State.UsedCards.Add(card);
            long price = request.cardPrice != 0 ? request.cardPrice : State.CardPrices[context.State.Random.Next(State.CardPrices.Length)];
            return Credit(context, user, telco, price, price);
        }

        /// <summary>
        /// tra 1: the store's purchase data must carry the store's RSA signature, name a product of
        /// tra 3, be paid and not credited before.
        /// </summary>
        private object StoreCashIn(RequestContext context, TRA1_Request request)
        {
            User user = Accounts.UserOf(context);
            if (!StoreSigned(context.State.StoreKey, request.signedData, request.signature))
            {
                throw new GameError(1, "Giao dịch không hợp lệ");
            }

            JObject purchase = JObject.Parse(request.signedData);
            string productId = (string)purchase["productId"];
            string token = (string)purchase["purchaseToken"];
            CardType product = State.CashInChannels().FirstOrDefault(c => c.type == 3 && c.productId == productId);
            if (product == null || (int?)purchase["purchaseState"] != 0 || string.IsNullOrEmpty(token))
            {
                throw new GameError(1, "Giao dịch không hợp lệ");
            }

            if (!context.State.UsedPurchases.Add(token))
            {
                throw new GameError(3, "Giao dịch đã được xử lý");
            }

            return Credit(context, user, "visa", product.price, user.vip > 0 ? product.kimVip : product.kim);
        }

        private static bool StoreSigned(byte[] storeKey, string signedData, string signature)
        {
            if (storeKey == null || signedData == null || signature == null)
            {
                return false;
            }

            using (RSA rsa = RSA.Create())
            {
                rsa.ImportSubjectPublicKeyInfo(storeKey, out _);
                try
                {
                    return rsa.VerifyData(Encoding.UTF8.GetBytes(signedData), Convert.FromBase64String(signature), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                }
                catch (FormatException)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// tra 4: the card face values and the Ring each brings.
        /// </summary>
        private object CardPrices(RequestContext context, MenhGiaRequest request)
        {
            List<MenhGia> prices = new List<MenhGia>();
            for (int i = 0; i < State.CardPrices.Length; i++)
            {
                prices.Add(new MenhGia { id = i, money = (int)State.CardPrices[i], value = (int)State.CardPrices[i], type = request.type });
            }

            return prices;
        }

        /// <summary>
        /// tra 7: each tier with the user's progress; active when reached and not yet claimed.
        /// </summary>
        private object VipTiers(RequestContext context, EmptyEntity request)
        {
            User user = Accounts.UserOf(context);
            CashAccount account = context.State.CashOf(user);
            List<Vip> tiers = new List<Vip>();
            for (int i = 0; i < State.VipTargets.Length; i++)
            {
                int id = i + 1;
                Vip vip = new Vip();
                vip.id = id;
                vip.title = "VIP " + id;
                vip.description = "Nạp đủ " + Money(State.VipTargets[i]) + " VNĐ, thưởng " + Money(State.VipRewards[i]) + " Ring";
                vip.money = State.VipTargets[i];
                vip.currentMoney = Math.Min(account.VipPoints, State.VipTargets[i]);
                vip.active = user.vip >= id && !account.VipClaimed.Contains(id);
                tiers.Add(vip);
            }

            return tiers;
        }

        /// <summary>
        /// tra 8: a reached tier's reward, once.
        /// </summary>
        private object VipReceive(RequestContext context, VipReceiveRequest request)
        {
            User user = Accounts.UserOf(context);
            CashAccount account = context.State.CashOf(user);
            if (request.id < 1 || request.id > State.VipTargets.Length)
            {
                throw new GameError(1, "Cấp VIP không tồn tại");
            }

            if (user.vip < request.id)
            {
                throw new GameError(2, "Đại gia chưa đạt VIP " + request.id);
            }

            if (!account.VipClaimed.Add(request.id))
            {
                throw new GameError(3, "Đại gia đã nhận thưởng VIP " + request.id);
            }

            user.money += State.VipRewards[request.id - 1];
            Accounts.PushUserInfo(context, user);
            return new VipReceiveResponse();
        }

        /// <summary>
        /// tra 9: Xu packs, money = Ring paid, value = Xu received.
        /// </summary>
        private object XuPacks(RequestContext context, CashInExchangeCollectionRequest request)
        {
            List<MenhGia> packs = new List<MenhGia>();
            for (int i = 0; i < State.XuPackCosts.Length; i++)
            {
                packs.Add(new MenhGia { id = i, money = State.XuPackCosts[i], value = State.XuPackValues[i], type = 1 });
            }

            return packs;
        }

        /// <summary>
        /// tra 10: buys a Xu pack with Ring.
        /// </summary>
        private object BuyXu(RequestContext context, CashInExchangeRequest request)
        {
            User user = Accounts.UserOf(context);
            if (request.id < 0 || request.id >= State.XuPackCosts.Length)
            {
                throw new GameError(1, "Gói đổi không tồn tại");
            }

            int cost = State.XuPackCosts[request.id];
            int value = State.XuPackValues[request.id];
            if (user.money < cost)
            {
                throw new GameError(2, "Đại gia không đủ Ring để đổi");
            }

            user.money -= cost;
            user.money_k += value;
            Accounts.PushUserInfo(context, user);
            return new CashInExchangeResponse { message = "Đổi thành công " + Money(cost) + " Ring lấy " + Money(value) + " Xu" };
        }

        /// <summary>
        /// tra 12: Ring to another user, who must exist, within the sender's balance.
        /// </summary>
        private object Transfer(RequestContext context, TRA12_Request request)
        {
            User user = Accounts.UserOf(context);
            User receiver = context.State.FindUser(request.userId) ?? context.State.FindUser(request.displayName);
            if (receiver == null)
            {
                throw new GameError(1, "Người nhận " + request.userId + " không tồn tại");
            }

            if (receiver.userId == user.userId)
            {
                throw new GameError(2, "Đại gia không thể chuyển Ring cho chính mình");
            }

            if (request.money <= 0)
            {
                throw new GameError(3, "Số Ring chuyển không hợp lệ");
            }

            if (request.money > user.money)
            {
                throw new GameError(4, "Số Ring không đủ, đại gia chỉ còn " + Money(user.money) + " Ring");
            }

            user.money -= request.money;
            receiver.money += request.money;
            Accounts.PushUserInfo(context, user);
            Accounts.PushUserInfo(context, receiver);
            return new OkResponse();
        }

        /// <summary>
        /// Refuses a cash-out during the cool-down, with the time left as the client counts it.
        /// </summary>
        private static void CheckCoolDown(RequestContext context, CashAccount account)
        {
            double left = (account.NextCashOut - context.State.CashClock()).TotalSeconds;
            if (left > 0)
            {
                throw new GameError(5, "Đại gia vui lòng đợi " + StringClass.ConvertSecondToTime((float)Math.Ceiling(left)) + " !");
            }
        }

        private static long CashOutCost(int value)
        {
            return (long)(value * State.CashOutRate);
        }

        /// <summary>
        /// cas 1: the cards on offer (id = index) and the seconds left of the cool-down.
        /// </summary>
        private object CashOutList(RequestContext context, CashOutRequest request)
        {
            CashAccount account = context.State.CashOf(Accounts.UserOf(context));
            CashOutListReponse response = new CashOutListReponse();
            response.data = new List<IAPCard>();
            for (int i = 0; i < State.CashOutValues.Length; i++)
            {
                response.data.Add(new IAPCard { id = i, value = State.CashOutValues[i] });
            }

            response.remainingTime = (int)Math.Max(0, Math.Ceiling((account.NextCashOut - context.State.CashClock()).TotalSeconds));
            return response;
        }

        /// <summary>
        /// cas 2: one card: carriers, face value, Ring cost and how many the balance buys (at most 5).
        /// </summary>
        private object CashOutDetail(RequestContext context, CashOutRequest request)
        {
            User user = Accounts.UserOf(context);
            if (request.id < 0 || request.id >= State.CashOutValues.Length)
            {
                throw new GameError(1, "Thẻ không tồn tại");
            }

            int value = State.CashOutValues[request.id];
            CashOutDetailResponse response = new CashOutDetailResponse();
            response.type = State.CashOutTelcos.ToList();
            response.money = value;
            response.cost = (int)CashOutCost(value);
            response.max = (int)Math.Min(State.CashOutMaxCards, user.money / CashOutCost(value));
            return response;
        }

        /// <summary>
        /// cas 3: phone cards for Ring: a known carrier and face value, 1 to 5 cards, enough Ring,
        /// and not during the cool-down that each cash-out starts.
        /// </summary>
        private object CashOut(RequestContext context, CashOutConfirmRequest request)
        {
            User user = Accounts.UserOf(context);
            CashAccount account = context.State.CashOf(user);
            CheckCoolDown(context, account);
            string telco = State.CashOutTelcos.FirstOrDefault(t => string.Equals(t, request.cardType, StringComparison.OrdinalIgnoreCase));
            if (telco == null)
            {
                throw new GameError(1, "Nhà mạng không hợp lệ");
            }

            if (Array.IndexOf(State.CashOutValues, request.cardValue) < 0)
            {
                throw new GameError(2, "Mệnh giá thẻ không hợp lệ");
            }

            if (request.amount < 1 || request.amount > State.CashOutMaxCards)
            {
                throw new GameError(3, "Số lượng thẻ không hợp lệ");
            }

            long cost = CashOutCost(request.cardValue) * request.amount;
            if (user.money < cost)
            {
                throw new GameError(4, "Đại gia không đủ Ring để đổi thẻ, cần " + Money(cost) + " Ring");
            }

            user.money -= cost;
            account.NextCashOut = context.State.CashClock() + context.State.CashOutCoolDown;
            StringBuilder message = new StringBuilder("Đổi thẻ thành công:");
            for (int i = 0; i < request.amount; i++)
            {
                CashOutHistory card = new CashOutHistory();
                card.cardType = telco;
                card.amount = request.cardValue;
                card.money = (int)CashOutCost(request.cardValue);
                card.pin = context.State.CardDigits(13);
                card.serial = context.State.CardDigits(14);
                card.created = UnixNow(context);
                account.CashOuts.Add(card);
                message.Append(" thẻ " + telco + " " + Money(request.cardValue) + " mã " + card.pin + " seri " + card.serial + ";");
            }

            Accounts.PushUserInfo(context, user);
            return new CashOutConfirmRespone { message = message.ToString().TrimEnd(';') };
        }

        /// <summary>
        /// The banks of the account settings (inf 5), so a saved bankId is among them.
        /// </summary>
        private static List<Bank> Banks(RequestContext context)
        {
            return (List<Bank>)context.Host.Handlers.Find("inf", 5)(context);
        }

        /// <summary>
        /// bnk 1: Ring to the user's own bank account: an offered amount, bank details on file,
        /// enough Ring, and the cash-out cool-down.
        /// </summary>
        private object BankTransfer(RequestContext context, BNK1_Request request)
        {
            User user = Accounts.UserOf(context);
            CashAccount account = context.State.CashOf(user);
            CheckCoolDown(context, account);
            if (Array.IndexOf(State.BankTransferPrices, request.price) < 0)
            {
                throw new GameError(1, "Vui lòng chọn số tiền");
            }

            if (string.IsNullOrEmpty(user.bankAccount) || string.IsNullOrEmpty(user.bankAccountName))
            {
                throw new GameError(2, "Đại gia vui lòng cập nhật thông tin tài khoản ngân hàng");
            }

            if (user.money < request.price)
            {
                throw new GameError(3, "Đại gia không đủ Ring để chuyển khoản");
            }

            user.money -= request.price;
            account.NextCashOut = context.State.CashClock() + context.State.CashOutCoolDown;
            Accounts.PushUserInfo(context, user);
            return new BNK1_Response { message = "Yêu cầu chuyển " + Money(request.price) + " về tài khoản " + user.bankAccount + " (" + user.bankAccountName + ") đã được ghi nhận" };
        }
    }
}
