-- ObteVel database: paid marquee notices (SysRoot and MSysRoot MarqueeManager, MarqueeList) and the top proxy's
-- tools (shouquan flags, feedback, ZJH statistics). Written from the DAL's parameters and what the served pages read.

-- 跑马灯单价（每次，分数）、播放间隔（秒）、每次循环播放的遍数
insert into SystemSet(Name, Value, Description) values
('MarqueePrice', '1000', '跑马灯广告每次的价格'),
('MarqueeInterval', '30', '跑马灯广告播放间隔（秒）'),
('MarqueeCycleCount', '3', '跑马灯广告每次循环播放的遍数');

-- 代理发送的跑马灯广告：Price 单价，TotalPrice 扣除的分数
create table ProxyMarqueeMsg (
    Serial int not null auto_increment primary key,
    MType smallint not null default 0,
    Content varchar(200) not null,
    SendCounts int not null,
    Price bigint not null,
    TotalPrice bigint not null,
    createUserId int not null,
    Ip varchar(50) not null default '',
    createtime datetime not null default current_timestamp,
    key (createUserId)
);

-- 代理控制标志（shouquan 页面）：1 开 0 关
alter table Proxy add column kz int not null default 0;

-- 全局开关（shouquan 页面的开关1、开关2 为 SwitchID 1、2）：m_bool 1 开 0 关
create table ProxySwitch (
    SwitchID int not null primary key,
    m_bool int not null default 0
);

insert into ProxySwitch(SwitchID, m_bool) values (0, 0), (1, 0), (2, 0);

-- 玩家反馈（游戏客户端提交）：State 0 未处理，1 已关闭
create table fankui (
    ID int not null auto_increment primary key,
    UserID int not null,
    Content varchar(500) not null default '',
    State int not null default 0,
    CreateTime datetime not null default current_timestamp
);

-- 炸金花（GameGame.ProName 'ZJH'）每个会员的游戏统计：局数、下注、输赢、税收
create view zjh as
select g.UserID, m.UserName, count(*) as GameCount, cast(sum(g.BetScore) as signed) as BetScore,
       cast(sum(g.ChangeMoney) as signed) as WinScore, cast(sum(g.Revenue) as signed) as Revenue, max(g.RecordTime) as LastTime
from GameRecord g
join GameGame k on k.KindID = g.KindID and k.ProName = 'ZJH'
join Members m on m.UserID = g.UserID
group by g.UserID, m.UserName;

delimiter //

-- 发送跑马灯广告：按 SystemSet 的 MarqueePrice × sendCounts 扣代理的分数，记下广告与操作日志；余额不够时报错
create procedure USP_SendProxyMarquee(in mtype smallint, in content varchar(200), in sendCounts int, in createUserId int,
                                      in ip varchar(50))
begin
    declare price bigint default (select cast(s.Value as signed) from SystemSet s where s.Name = 'MarqueePrice');
    declare cost bigint default coalesce(price, 0) * sendCounts;
    declare balance bigint default null;
    start transaction;
    select p.score into balance from Proxy p where p.ProxyID = createUserId for update;
    if balance is null or balance < cost then
        rollback;
        signal sqlstate '45000' set message_text = '您的余额不足';
    end if;
    update Proxy p set p.score = p.score - cost where p.ProxyID = createUserId;
    insert into ProxyMarqueeMsg(MType, Content, SendCounts, Price, TotalPrice, createUserId, Ip, createtime)
    values (mtype, content, sendCounts, coalesce(price, 0), cost, createUserId, coalesce(ip, ''), now());
    insert into OperateRecord(userId, operateType, operateContent, operateIp, beOperatePerson, operateTime)
    select createUserId, '其他操作', concat('发送跑马灯广告 ', sendCounts, ' 次，扣除 ', cost), coalesce(ip, ''), p.account, now()
    from Proxy p where p.ProxyID = createUserId;
    commit;
end //

delimiter ;
