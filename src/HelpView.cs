/*
 * Shows a paged help popup with three fixed rule texts, one page at a time. The index field holds
 * the current page, from 1 to 3. The next and previous button handlers move it by one, clamp it at
 * the ends and call LoadText. LoadText copies the matching text and a page label such as "2/3"
 * into the two text fields, then moves the content back to its origin.
 */
using TMPro;

public class HelpView : UIPopUp
{
    public TextMeshProUGUI textContent;
    public TextMeshProUGUI textPage;

    /// <summary>
    /// Page 1 text: the basic betting rules with their payout ratios, written as TextMeshPro rich
    /// text whose size tag enlarges the title line.
    /// </summary>
    private string So1 = @"                 <size=50>Luật chơi Xóc Đĩa dân gian làng Tài Phú</size>
                                            ***
Trò chơi Xóc Đĩa được chơi bằng 4 nút Vị giống nhau, mỗi nút có 2 mặt đỏ và trắng. Vị được gieo ngẫu nhiên tạo thành nhiều tổ hợp kết quả khác nhau để người chơi đặt cược và phân định thắng thua dựa vào kết quả sau khi xóc của 4 nút Vị này.
1. Cược chẵn/lẻ:Tỉ lệ trả thưởng của cược chẵn lẽ là 1: 1 (đặt 1 ăn 1)
Cược lẻ:
- 3 nút trắng,1 nút đỏ.
- 3 nút đỏ, 1 nút trắng.
Cược chẵn:
- 4 nút trắng.
- 4 nút đỏ. 
- 2 nút trắng, 2 nút đỏ.
2. Cược theo màu:
- 4 nút trắng. Tỉ lệ trả thưởng 1:6 (đặt 1 ăn 6) 
- 4 nút đỏ. Tỉ lệ trả thưởng 1:6 (đặt 1 ăn 6) 
- 3 nút trắng, 1 nút đỏ. Tỉ lệ trả thưởng 1:3 (đặt 1 ăn 3) 
- 3 nút đỏ, 1 nút trắng. Tỉ lệ trả thưởng 1:3 (đặt 1 ăn 3)

Trò chơi Xóc Đĩa được chơi bằng 4 nút Vị giống nhau, mỗi nút có 2 mặt đỏ và trắng. Vị được gieo ngẫu nhiên tạo thành nhiều tổ hợp kết quả khác nhau để người chơi đặt cược và phân định thắng thua dựa vào kết quả sau khi xóc của 4 nút Vị này.
1. Cược chẵn/lẻ:Tỉ lệ trả thưởng của cược chẵn lẽ là 1: 1 (đặt 1 ăn 1)
Cược lẻ:
- 3 nút trắng,1 nút đỏ.
- 3 nút đỏ, 1 nút trắng.
Cược chẵn:
- 4 nút trắng.
- 4 nút đỏ. 
- 2 nút trắng, 2 nút đỏ.
2. Cược theo màu:
- 4 nút trắng. Tỉ lệ trả thưởng 1:6 (đặt 1 ăn 6) 
- 4 nút đỏ. Tỉ lệ trả thưởng 1:6 (đặt 1 ăn 6) 
- 3 nút trắng, 1 nút đỏ. Tỉ lệ trả thưởng 1:3 (đặt 1 ăn 3) 
- 3 nút đỏ, 1 nút trắng. Tỉ lệ trả thưởng 1:3 (đặt 1 ăn 3)
";

    /// <summary>
    /// Page 2 text: the conditions and win rules for challenging the table owner.
    /// </summary>
    private string So2 = @"                             <size=50>Khiêu Chiến Cướp Cái</size>
                                            ***
Mức Cược Bàn: Là mức King cược tối thiểu của bàn chơi.
Điều Kiện Khiêu Chiến
	- Người Khiêu Chiến phải đủ số Kim (Kim Khóa) bằng 10% Kim (Kim Khóa) trong Hũ Kim (Kim Khóa).
	- Người Khiêu Chiến phải đủ số Kim để chơi 10 ván liên tiếp với mức cược gấp 5 lần mức cược của Chiếu.
	- Người Khiêu Chiến phải đạt level 2 trở lên.
	- Chủ Chiếu đã hết thời gian được bảo vệ Khiêu Chiến

Luật Chơi:
Luật cược cửa giống như một ván Xóc Đĩa bình thường.
Người Khiêu Chiến không thể đặt dưới mức cược X5 của Chiếu chơi

Điều Kiện Chiến Thắng:

Người Khiêu Chiến phải thắng ít nhất 6/10 ván đấu Khiêu Chiến Cướp Cái.
Ván Thắng được Trọng Tài ghi nhận nếu số King thu Về khi kết thúc ván của Người Khiêu Chiến lớn hơn 0. ( nếu King thu về bằng 0 hoặc nhỏ hơn 0, người Khiêu Chiến bị xử thua ván đó )

";

    /// <summary>
    /// Page 3 text: the rights and time limits of the table owner.
    /// </summary>
    private string So3 = @"                               <size=50>Lợi Ích Chủ Chiếu</size>
                                            ***
- Chủ Chiếu khi Offline sẽ tự động Ủy Thác cho một đồ đệ vào chơi giữ Chiếu.
- Đồ đệ ủy thác sẽ tự động ngồi thế chỗ Sư Phụ trong khi Sư Phụ Offline. Nhận bảo vệ Khiêu Chiến và Khiêu Chiến thay Sư Phụ.
- Đồ đệ ủy thác CHỈ chia sẻ điểm kinh nghiệm với Sư Phụ.
- Chủ Chiếu được đồ đệ bảo vệ khỏi bị người chơi khác Khiêu Chiến trong 2 tiếng tính từ thời điểm lên làm Chủ Chiếu.
- Chủ Chiếu có quyền nhận lại Chiếu khi Online. Từ bỏ quyền Chủ Chiếu bất cứ lúc nào.
- Sau 24 tiếng, Chủ Chiếu phải nhường lại Chiếu cho Làng Tài Phú.
- Sau 48 tiếng, có thể tiếp tục tiến hành Khiêu Chiến Cướp Cái.
- Khi bị Cướp Cái, Chủ Chiếu có thể thuê sát thủ truy tìm Cừu Thù và khiêu chiến Cướp lại Cái tại hòm thư ( Chế độ Cừu Thù không áp dụng luật thời gian chờ)
";


    /// <summary>
    /// Current page, 1-based and kept within 1 to 3 by both button handlers; it starts on page 1.
    /// </summary>
    private int index = 1;


    public void OnBtnNextClicked()
    {
        // Clamping instead of wrapping keeps the last page showing: on page 3, Next takes index to
        // 4, it is set back to 3, and LoadText simply redraws page 3.
        index++;
        if (index>3)
            index = 3;

        LoadText();
    }


    public void OnBtnPreviousClicked()
    {
        // Same clamping at the low end: on page 1, Previous yields 0, which is reset to 1.
        index--;
        if (index < 1)
            index = 1;

        LoadText();
    }

    private void LoadText()
    {
        // Only cases 1 to 3 exist, so any other index would leave both texts unchanged; the
        // clamping in the handlers keeps index inside that range.
        switch (index)
        {
            case 1:
                textContent.text = So1;
                textPage.text = "1/3";
                break;

            case 2:
                textContent.text = So2;
                textPage.text = "2/3";
                break;

            case 3:
                textContent.text = So3;
                textPage.text = "3/3";
                break;
        }

        // Resets the content position so a newly loaded page starts at the anchored origin rather
        // than wherever the previous page was scrolled.
        textContent.rectTransform.anchoredPosition = UnityEngine.Vector2.zero;
    }
}
