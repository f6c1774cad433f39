-- ObteVel database: seed data. Passwords are stored as TextEncrypt.MD5EncryptPassword stores them (lower-case MD5 hex).
-- 总代理 agent01 / agent123 (银行密码 bank123)，其操作员 op01 / op123 (操作密码 opbank123)
insert into Proxy(ProxyID, account, password, bankPassword, name, phone, qq, score, belongsAgent, ProxyLevel, authority,
                  assignProportion, ProfitProportion)
values (1, 'agent01', md5('agent123'), md5('bank123'), '总代理', '13800000000', '10001', 10000000, 0, 1, 1, 100, 100);

insert into Operator(OperatorId, ProxyId, Account, Password, OperatePassword, QQ, Authority, IsEnabled, QuotaScore)
values (1, 1, 'op01', md5('op123'), md5('opbank123'), '20001', '', 1, 1000000);

insert into SystemSet(Name, Value, Description) values
('92License', '', '游戏服务器通讯授权'),
('SendSocketIP', '127.0.0.1', '通知游戏服务器的来源IP'),
('SocketIP', '127.0.0.1', '游戏服务器地址'),
('SocketPort', '8310', '游戏服务器端口'),
('PCRegister', 'http://localhost:8080/Register.aspx', '推广注册地址');

insert into SystemStatusInfo(StatusName, StatusTip, StatusString, StatusValue, StatusDescription) values
('ChangeScale', '金币兑换比例', '', 100, '1元人民币兑换的金币数');

insert into GameGame(KindID, SortID, NameID, Version, Enable, ComName, ProName) values
(1, 1, 101, '1.0', 1, '斗地主', 'Land'),
(2, 2, 102, '1.0', 1, '炸金花', 'ZJH'),
(3, 3, 103, '1.0', 1, '百人牛牛', 'Ox');
