-- Template database at-4000n.db (ProgramBase.SourceOriginDbFile): the tables that the
-- conversion reads and writes, as the entity classes map them, and the rows that it updates in
-- place. The build turns this file into at-4000n.db beside the exe.

CREATE TABLE t_Line (
    LineId INT NOT NULL, UseFlag INT NOT NULL, GroupId INT NOT NULL, BellCount INT NOT NULL,
    TollSaver INT NOT NULL, ParaTel INT NOT NULL, ParaTelDeley INT NOT NULL,
    BusyJudgCount INT NOT NULL, BusyDetectMethod INT NOT NULL, BellOnTime INT NOT NULL,
    BellOffTime INT NOT NULL, BellNoFixTime INT NOT NULL, MessageDeley INT NOT NULL,
    MessageDeleyTime INT NOT NULL, NumberDisplay INT NOT NULL, PrimaryResponse INT NOT NULL,
    BusyToneCheck INT NOT NULL, ReverseCheck INT NOT NULL, SilentTime INT NOT NULL,
    Cpc INT NOT NULL, CpcDeley INT NOT NULL, ConnectionType INT NOT NULL,
    BusyOnDeley INT NOT NULL, BusyOffDeley INT NOT NULL, TalkEndDeley INT NOT NULL,
    LineLevel INT NOT NULL, BellLevelCheck INT NOT NULL, DtCheck INT NOT NULL,
    DtOnTime INT NOT NULL, DtOffTime INT NOT NULL, DpMisStartCheck INT NOT NULL,
    PRIMARY KEY (LineId)
);

CREATE TABLE t_Message (
    MessageNum INT NOT NULL, ChannelNum INT NOT NULL, ChannelType INT NOT NULL,
    ChannelName VarChar(20) NOT NULL, DefaultChannelName VarChar(20) NOT NULL,
    WaveFile VarChar(10) NOT NULL, RecordLength INT NOT NULL, ViewColor INT NOT NULL,
    ObnovikFlag INT NOT NULL, UseFlag INT NOT NULL, ExistFlag INT NOT NULL, Format INT NOT NULL,
    SpeechText VarChar(2500) NOT NULL,
    PRIMARY KEY (MessageNum)
);

CREATE TABLE t_DayPattern (
    GroupId INT NOT NULL, PatternId INT NOT NULL, PatternName VarChar NOT NULL,
    PatternNamePBS VarChar NOT NULL, StepFlag INT NOT NULL, UseFlag INT NOT NULL,
    PRIMARY KEY (GroupId, PatternId)
);

CREATE TABLE t_DayStep (
    GroupId INT NOT NULL, PatternId INT NOT NULL, StartHour INT NOT NULL,
    StartMinute INT NOT NULL, EndHour INT NOT NULL, EndMinute INT NOT NULL,
    MessageChannelId INT NOT NULL,
    PRIMARY KEY (GroupId, PatternId, StartHour, StartMinute)
);

CREATE TABLE t_Holiday (
    Category INT NOT NULL, Month INT NOT NULL, Day INT NOT NULL, Name VarChar NOT NULL,
    NationalHolidayPattern INT NOT NULL, MondayPattern INT NOT NULL, SundayPattern INT NOT NULL,
    PRIMARY KEY (Category, Month, Day)
);

CREATE TABLE t_Year (
    GroupId INT NOT NULL, ScheduleType INT NOT NULL, Priority INT NOT NULL, Year INT NOT NULL,
    Month INT NOT NULL, Day INT NOT NULL, WeekNum INT NOT NULL, Week INT NOT NULL,
    PatternId INT NOT NULL, Comment VarChar NOT NULL,
    PRIMARY KEY (GroupId, Priority, Year, Month, Day, WeekNum, Week)
);

CREATE TABLE t_Setting (
    Section VarChar(20) NOT NULL, KeyName VarChar(20) NOT NULL,
    KeyValue VarChar(256) NOT NULL, DefaultValue VarChar(256) NOT NULL,
    PRIMARY KEY (Section, KeyName)
);

-- One line; MakeListLine edits the first row it reads.
INSERT INTO t_Line VALUES (1, 1, 1, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0);

-- Channels 0..23 (停止, 案内 1..20, 21..23), each with its message file under MSG.
WITH RECURSIVE ch(n) AS (SELECT 0 UNION ALL SELECT n + 1 FROM ch WHERE n < 23)
INSERT INTO t_Message
SELECT n, n, 0, '', '', printf('ch%03d.dat', n), 0, 16777215, 0, 0, 0, 0, '' FROM ch;

-- Settings that the conversion writes (WriteSystemSetting updates existing rows only).
INSERT INTO t_Setting VALUES
    ('Base', 'PassNumber', '0000', '0000'),
    ('Base', 'MessageTime', '1', '1'),
    ('Base', 'MessageInterval', '1', '1'),
    ('Base', 'PriMessageInterval', '1', '1'),
    ('Base', 'HoldMsgInterval', '0', '0'),
    ('Base', 'HoldMsgTime', '30', '30'),
    ('Base', 'DefRespTime', '10', '10'),
    ('Base', 'HolidayInLieu', '1', '1'),
    ('Obnovik', 'Speed', '100', '100'),
    ('Obnovik', 'Volume', '100', '100'),
    ('Obnovik', 'Pitch', '100', '100'),
    ('Obnovik', 'PouseLong', '800', '800'),
    ('Obnovik', 'PouseMiddle', '500', '500'),
    ('Obnovik', 'PouseShort', '300', '300');
