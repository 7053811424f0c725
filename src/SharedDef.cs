/// <summary>
/// Collects string constants named after game state such as the current level, last login time,
/// friends, eggs, wheel, bubble and online counts, guides, energy and clock-in fields. Each value
/// is a lower-case, underscore-separated string that mostly equals the constant's own name; curLv
/// is the exception and maps to "cur_lv". Because the fields are const, callers compile the string
/// in directly, so changing a value changes the string used by every caller once they are rebuilt.
/// </summary>
public class SharedDef
{
    public const string curLv = "cur_lv";
    public const string last_login_time = "last_login_time";
    public const string friend = "friend";
    public const string friend_egg = "friend_egg";
    public const string is_layed = "is_layed";
    public const string cur_last_lay_time = "cur_last_lay_time";
    public const string eggs = "eggs";
    public const string cur_wheel_count = "cur_wheel_count";
    public const string cur_bubble_count = "cur_bubble_count";
    public const string cur_online_count = "cur_online_count";
    public const string cur_receive_count = "cur_receive_count";
    public const string is_get_login_reward = "is_get_login_reward";
    public const string is_complete_guide = "is_complete_guide";
    public const string is_complete_withdraw_guide = "is_complete_withdraw_guide";
    public const string cur_clockin_egg = "cur_clockin_egg";
    public const string cur_batch = "cur_batch";
    public const string cur_gold_egg_num = "cur_gold_egg_num";
    public const string cur_nor_egg_num = "cur_nor_egg_num";
    public const string cur_accelerate_num = "cur_accelerate_num";
    public const string cur_player_info = "cur_player_info";
    public const string cur_energy = "cur_energy";
    public const string cur_clockIn_issue = "cur_clockIn_issue";
    public const string cur_clockIn_status = "cur_clockIn_status";
    public const string cur_clockIn_start_time = "cur_clockIn_start_time";
    public const string cur_clockIn_amount = "cur_clockIn_amount";
    public const string cur_clockIn_applicants = "cur_clockIn_applicants";
    public const string cur_clockIn_date = "cur_clockIn_date";
}
