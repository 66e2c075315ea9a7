using UnityEngine;
using UnityEngine.Events;
using Assets.Scripts.XocDia.Controllers.Entity;

/// <summary>
/// Tells the open views that the user's money, vip, info or avatar changed. Each listener is
/// registered with the GameObject that owns it: a listener whose owner is destroyed is removed,
/// and one whose owner is inactive is skipped (views refresh themselves when enabled).
/// The caller updates ClientConfigs.User first; these only announce the new values.
/// </summary>
public static class Broadcast
{
    private class MoneyMessage : IBroadcast
    {
        public long money;
        public int moneyType;
    }

    private class VipMessage : IBroadcast
    {
        public int vip;
    }

    private class UserInfoMessage : IBroadcast
    {
    }

    private class AvatarMessage : IBroadcast
    {
    }

    public static void RegisterUpdateMoney(GameObject owner, UnityAction<long, int> callback)
    {
        Register<MoneyMessage>(owner, m => callback(m.money, m.moneyType));
    }

    public static void RegisterUpdateVip(GameObject owner, UnityAction<int> callback)
    {
        Register<VipMessage>(owner, m => callback(m.vip));
    }

    public static void RegisterUpdateUserInfo(GameObject owner, UnityAction callback)
    {
        Register<UserInfoMessage>(owner, m => callback());
    }

    public static void RegisterUpdateAvatar(GameObject owner, UnityAction callback)
    {
        Register<AvatarMessage>(owner, m => callback());
    }

    /// <summary>
    /// moneyType 0 is User.money, 1 is User.money_k.
    /// </summary>
    public static void UpdateUserMoney(long money, int moneyType = 0)
    {
        BroadcastManager<MoneyMessage>.BroadcastMessage(new MoneyMessage { money = money, moneyType = moneyType });
    }

    public static void UpdateUserMoney(long money, MoneyType moneyType)
    {
        UpdateUserMoney(money, (int)moneyType);
    }

    public static void UpdateUserVip(int vip)
    {
        BroadcastManager<VipMessage>.BroadcastMessage(new VipMessage { vip = vip });
    }

    public static void UpdateUserInfo()
    {
        BroadcastManager<UserInfoMessage>.BroadcastMessage(new UserInfoMessage());
    }

    public static void UpdateUserAvatar()
    {
        BroadcastManager<AvatarMessage>.BroadcastMessage(new AvatarMessage());
    }

    private static void Register<T>(GameObject owner, UnityAction<T> callback) where T : IBroadcast
    {
        if (owner == null || callback == null)
        {
            return;
        }

        UnityAction<T> listener = null;
        listener = delegate (T message)
        {
            if (owner == null)
            {
                BroadcastManager<T>.BroadcastUnRegister(listener);
                return;
            }
            if (owner.activeInHierarchy)
            {
                callback(message);
            }
        };
        BroadcastManager<T>.BroadcastRegister(listener);
    }
}
