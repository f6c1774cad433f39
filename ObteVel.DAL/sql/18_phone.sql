-- ObteVel database: the phone pages (MSysRoot). They reuse the desktop pages' procedures; this seeds what only they read.

-- 充值提现业务开启：手机版母版页（MSysRoot/main.Master）据此显示“充值提现”菜单
insert into SystemSet(Name, Value, Description) values ('IsBusiness', '1', '充值提现业务（1 开启）');
