/// <summary>
/// Holds user-facing Vietnamese message texts as public static fields, which are neither const nor
/// readonly and so can be reassigned at runtime. NotEnoughMoneyToGoRoom, FBShareVip and
/// NotEnoughMoneyToCashOut carry a {0} placeholder, and GetPass2 carries {0} and {1}, so
/// string.Format callers must supply that many arguments; the rest have no placeholders.
/// </summary>
public class GameMessage
{
    public static string NotEnoughMoneyToGoRoom = "Không đủ Ring để vào bàn. Nạp thêm {0} Ring để tiếp tục chiến!";
    public static string KickFromRoomPush = "Đại gia đã bị trục xuất khỏi phòng vì tội quá đẹp trai";
    public static string CashoutConfirm = "Đại gia có xác nhận muốn đổi quà?";
    public static string FBShareTitle = "Slot VIP";
    public static string FBShareContent = "Vào Slot VIP, chơi bài hay, đập hũ mỏi tay";
    public static string FBShareFriend = "Trẫm đang đập hũ ở đây. Gan nhào vô!";
    public static string FBShareVip = "BQT chúc mừng Đại Gia đã lên VIP {0}";
    public static string GetPass2 = "Nếu chưa có hoặc quên mật khẩu cấp 2, vui lòng soạn tin:\n\"{0}\" gửi {1} để nhận.";
    public static string NeedToLogin = "Đại gia cần phải đăng nhập";
    public static string ForceLogout = "Tài khoản của bạn đã được đăng nhập ở thiết bị khác.";
    public static string NotEnoughMoneyToCashOut = "Đại gia còn thiếu {0} Ring để có thể tham gia nhận quà";
}
